// Stand-in for the Unity engine: device facts set by the host.
namespace UnityEngine
{
	public static class SystemInfo
	{
		internal static string s_deviceId = "test-device";
		public static string deviceUniqueIdentifier { get { return s_deviceId; } }
	}
}
