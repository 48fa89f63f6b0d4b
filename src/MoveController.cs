/*
 * Steers an AI character through a queue of waypoints by feeding virtual axis input to its
 * StateController. PushPosition clamps and queues points. Each Update with no target pops the next
 * point and records the sign of the offset to it on each axis. While a target exists, Update sends
 * the opposite of the current offset's sign on x and z. Vector3.zero doubles as no target, so a
 * waypoint at the origin is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(StateController))]
public class MoveController : MonoBehaviour
{
	public List<Vector3> m_reservedPositionList;
	public Vector3 m_targetPosition = Vector3.zero;
	public Vector3 m_direction = Vector3.zero;
	public Collider m_collider;
	public StateController m_stateController;

	public void PushPosition(Vector3 position)
	{
		// Clamps using the collider's half-width and half-depth.
		position = PositionLimiter.LimitPosition(position, m_collider.bounds.extents.x, m_collider.bounds.extents.z);
		m_reservedPositionList.Add(position);
	}

	public bool IsEmptyTarget()
	{
		return m_targetPosition == Vector3.zero ? true : false;
	}

	public void Reset()
	{
		m_reservedPositionList.Clear();
		m_targetPosition = Vector3.zero;

		VirtualInputState vertical = new VirtualInputState();
		vertical.type = InputStateType.Vertical;
		vertical.value = 0;

		VirtualInputState horizontal = new VirtualInputState();
		horizontal.type = InputStateType.Horizontal;
		horizontal.value = 0;

		// Fetches the controller first, as Reset can run before Start.
		PrepareStateController();
		m_stateController.AIHorizontal(horizontal);
		m_stateController.AIVertical(vertical);
	}

	public void PrepareStateController()
	{
		if(null == m_stateController)
		{
			m_stateController = GetComponent<StateController>();
		}
	}

	/// <summary>
	/// Reduces x and z to their signs (-1, 0 or 1) and leaves y untouched.
	/// </summary>
	private void FixedDirection(ref Vector3 direction)
	{
		if(direction.x > 0)
		{
			direction.x = 1;
		}
		else if(direction.x < 0)
		{
			direction.x = -1;
		}
		else
		{
			direction.x = 0;
		}

		if(direction.z > 0)
		{
			direction.z = 1;
		}
		else if(direction.z < 0)
		{
			direction.z = -1;
		}
		else
		{
			direction.z = 0;
		}
	}

	// 다음 목적지를 준비한다.
	public void PrepareNextPosition()
	{
		if(m_reservedPositionList.Count == 0)
		{
			m_targetPosition = Vector3.zero;
			m_direction = Vector3.zero;
			return;
		}

		m_targetPosition = m_reservedPositionList[0];
		m_direction = transform.position -m_targetPosition;
		FixedDirection(ref m_direction);
		m_reservedPositionList.RemoveAt(0);
	}

	// Update is called once per frame
	public void Update()
	{
		if(null == m_stateController)
		{
			Debug.Log("StateController is Null..!");
			return;
		}

		if(m_targetPosition == Vector3.zero)
		{
			PrepareNextPosition();
			return;
		}

		Vector3 diff = transform.position - m_targetPosition;
		diff.y = 0;
		FixedDirection(ref diff);

		// An axis stops once its offset sign differs from the one recorded when the target was
		// set, which happens on reaching or passing the target: moving from x 10 toward 4, the
		// sign is 1 and the input is -1 until x reaches 4.
		if(m_direction.x != diff.x)
		{
			diff.x = 0;
		}

		if(m_direction.z != diff.z)
		{
			diff.z = 0;
		}

		// With both axes stopped, the target is cleared and the next Update pops the following
		// waypoint.
		if(diff == Vector3.zero)
		{
			m_targetPosition = Vector3.zero;
		}

		VirtualInputState vertical = new VirtualInputState();
		vertical.type = InputStateType.Vertical;
		vertical.value = -diff.z;

		VirtualInputState horizontal = new VirtualInputState();
		horizontal.type = InputStateType.Horizontal;
		horizontal.value = -diff.x;

		m_stateController.AIHorizontal(horizontal);
		m_stateController.AIVertical(vertical);
	}

	// Use this for initialization
	public void Start()
	{
		PrepareStateController();
	}
 
	public void OnDrawGizmos()
	{	
		if(Vector3.zero == m_targetPosition)
		{
			return;
		}
		
		Gizmos.color = Color.green;
		Gizmos.DrawCube(m_targetPosition, new Vector3(20, 20, 20));	
	}
}
