// Stand-in for the Unity engine: a renderer with nothing drawn; enabled and materials are kept.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] internal bool m_enabled = true;
		[SerializeField] internal Material m_sharedMaterial;
		Material m_material;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public Material sharedMaterial { set { m_sharedMaterial = value; m_material = null; } }
		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get { return m_material ?? (m_material = m_sharedMaterial == null ? new Material((Shader)null) : new Material(m_sharedMaterial)); }
			set { m_sharedMaterial = m_material = value; }
		}
	}
}
