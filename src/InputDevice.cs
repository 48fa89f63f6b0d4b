using UnityEngine;

/// <summary>
/// Base of the devices that turn input into touches on the Touchables.
/// </summary>
public class InputDevice : MonoBehaviour
{
	protected InputDeviceType m_deviceType;

	public InputDevice(InputDeviceType deviceType)
	{
		m_deviceType = deviceType;
	}
}
