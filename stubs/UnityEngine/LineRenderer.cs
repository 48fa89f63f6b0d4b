// Stand-in for the Unity engine: a line renderer; its points, colours and widths are kept.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		internal Vector3[] m_positions = new Vector3[0];
		internal Color m_startColor, m_endColor;
		internal float m_startWidth, m_endWidth;

		public void SetColors(Color start, Color end) { m_startColor = start; m_endColor = end; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
		public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}
}
