// Stand-in for the Unity engine: a transform matrix, kept as its parts (GUI.matrix only stores it).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public Vector3 m_translation, m_scale;
		public Quaternion m_rotation;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { Matrix4x4 m; m.m_translation = pos; m.m_rotation = q; m.m_scale = s; return m; }
	}
}
