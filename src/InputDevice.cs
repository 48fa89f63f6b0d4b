using UnityEngine;

/// <summary>
/// Base of the devices that turn input into touches on the Touchables.
/// </summary>
public class InputDevice : MonoBehaviour
{
	public InputDevice(InputDeviceType deviceType)
	{
	}
}
