/*
 * Holds a platform's product catalog: each CubicSet pairs a code with a cubic count, and a full
 * product ID is bundleIdentifier followed by that code.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CubicSet
{
	public int count;
	public string code;
}

public abstract class ItemProductID : MonoBehaviour
{
	public string bundleIdentifier;
	public List<CubicSet> cubicSet;
	public Platform platform;

	public string platformID;
	public string gameID;

	public string reviewPage;

	// 상점 배너의 가로 세로 비율
	public float primaryWidth;
	public float primaryHeight;

	public abstract int GetPlatformID();

	public string GetProductID(int index)
	{
		// An index past the end gives the string None instead of throwing.
		if(cubicSet.Count <= index)
		{
			return "None";
		}

		return bundleIdentifier + cubicSet[index].code;
	}

	/// <summary>
	/// Returns the position of the first set whose full ID matches, or -1; with bundle A and codes
	/// x and y, the ID Ay gives 1.
	/// </summary>
	public int GetProductIndex(string productID)
	{
		foreach(CubicSet subSet in cubicSet)
		{
			string cacheID = bundleIdentifier + subSet.code;
			if(productID == cacheID)
			{
				return cubicSet.IndexOf(subSet);
			}
		}

		return -1;
	}

	public int GetCubicCount(string productID)
	{
		foreach(CubicSet subSet in cubicSet)
		{
			string cacheID = bundleIdentifier + subSet.code;
			if(productID == cacheID)
			{
				return subSet.count;
			}
		}

		Debug.Log("Invalid ProductID : " + productID);
		return 0;
	}

	public void Update()
	{
	
	}
}
