// Stand-in for the Unity engine: a shader by name.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { Shader shader = new Shader(); shader.name = name; return shader; }
	}
}
