// Stand-in for the Unity engine: a line renderer; nothing is drawn, its points are kept.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		internal Vector3[] m_positions = new Vector3[0];

		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}
}
