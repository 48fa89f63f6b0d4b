// Stand-in for the Unity engine: a transform matrix; it holds nothing, as nothing is drawn (GUI.matrix only stores it).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); }
	}
}
