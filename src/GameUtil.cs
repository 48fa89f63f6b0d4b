/*
 * Static helpers for rebinding an item's skinned mesh to a character's skeleton by bone name and
 * toggling hierarchies and AI state groups, plus small math, layer, parsing and Base64
 * conversions.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUtil
{
	public static void MapBones(Transform root, Item item)
	{
		if (null == item)
		{
			return;
		}

		if (null == item.GetSkinnedMesh())
		{
			return;
		}

		// Searches the hierarchy under root, root included; the mesh's bones array follows the
		// order of the item's bone names, and every transform with a matching name is added.
		var rootBones = root.GetComponentsInChildren<Transform>();
		var armorMesh = item.GetSkinnedMesh();
		var armorBones = item.GetBoneNames().boneNames;

		List<Transform> bones = new List<Transform>();
		for (int i = 0; i < armorBones.Length; ++i)
		{
			var name = armorBones[i];
			foreach (var rootBone in rootBones)
			{
				if (name == rootBone.name)
				{
					bones.Add(rootBone);
				}
			}
		}
		armorMesh.bones = bones.ToArray();
	}

	public static void SetActiveGameObject(GameObject gameObject, bool isActive)
	{
		gameObject.active = isActive;
		// Recurses depth-first so every descendant gets the same active flag.
		foreach (Transform child in gameObject.transform)
		{
			SetActiveGameObject(child.gameObject, isActive);
		}
	}

	public static float GetDistanceX(Transform src, Transform dest)
	{
		return Mathf.Abs(src.position.x - dest.position.x);
	}

	public static void EnableAI(StateManager stateManager)
	{
		// Both EnableAI and DisableAI then enable the Idle substates of the Character group, so
		// the character stands idle whether AI runs or not.
		stateManager.EnableDefaultState(StateGroupType.AI);
		var state = stateManager.GetState(StateGroupType.Character);
		foreach (var subState in state.m_stateGroup)
		{
			if (subState.StateType == StateType.Idle)
			{
				subState.EnableState();
			}
		}
	}

	public static void DisableAI(StateManager stateManager)
	{
		if (null == stateManager)
		{
			return;
		}

		stateManager.DisableAllState(StateGroupType.AI);
		var state = stateManager.GetState(StateGroupType.Character);
		foreach (var subState in state.m_stateGroup)
		{
			if (subState.StateType == StateType.Idle)
			{
				subState.EnableState();
			}
		}
	}
	public static Vector3 MultiplyElement(Vector3 lhs, Vector3 rhs)
	{
		return new Vector3(lhs.x * rhs.x, lhs.y * rhs.y, lhs.z * rhs.z);
	}

	public static float GetDamage(Character subject, float damageRatio)
	{
		// Attack power scaled by the ratio, e.g. 40 × 1.5 = 60.
		return Mathf.Max(subject.AttackPower.Value * damageRatio);
	}

	public static RelationShip GetRelationShip(int layer)
	{
		var name = LayerMask.LayerToName(layer);
		// Any layer whose name contains "Friendly" counts as friendly; every other name, including
		// the empty name of an unused layer, is hostile.
		if (name.Contains(RelationShip.Friendly.ToString()))
		{
			return RelationShip.Friendly;
		}
		return RelationShip.Hostile;
	}

	public static Vector3 ParseVector3(string velocityString)
	{
		Vector3 modify = Vector3.zero;

		// Expects "x,y,z", e.g. "1,2.5,-3" gives (1, 2.5, -3); parts after the third are ignored,
		// and fewer than three throw.
		string[] parsingString = velocityString.Split(',');
		modify.x = float.Parse(parsingString[0]);
		modify.y = float.Parse(parsingString[1]);
		modify.z = float.Parse(parsingString[2]);

		return modify;
	}

	public static string Base64Encode(byte[] arr)
	{
		return System.Convert.ToBase64String(arr);
	}

	public static byte[] Base64Decode(string src)
	{
		return System.Convert.FromBase64String(src);
	}
}
