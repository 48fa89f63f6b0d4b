// Stand-in for the Unity engine: a collider; its bounds are the box at its position + centre, of its size
// scaled by the lossy scale. No physics.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_enabled = true;
		[SerializeField] internal Vector3 m_center = Vector3.zero, m_size = Vector3.one;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public Bounds bounds { get { return new Bounds(transform.position + m_center, Vector3.Scale(m_size, transform.lossyScale)); } }
	}
}
