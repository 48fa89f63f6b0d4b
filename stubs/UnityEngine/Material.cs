// Stand-in for the Unity engine: a material, with no rendering; its colour and texture are kept.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = "Material"; }
		public Material(Material source) { color = source.color; shader = source.shader; name = source.name; }
	}
}
