// Stand-in for the Unity engine: a box collider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_size; } set { m_size = value; } }
	}
}
