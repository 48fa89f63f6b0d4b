// Stand-in for the Unity engine: reads a local path or file:// address at once; no network.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		string m_path, m_error;
		byte[] m_bytes = new byte[0];
		AssetBundle m_assetBundle;

		public WWW(string url)
		{
			m_path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(m_path)) m_bytes = File.ReadAllBytes(m_path);
			else m_error = "Couldn't open file " + m_path;
		}

		public bool isDone { get { return true; } }
		public int size { get { return m_bytes.Length; } }
		public AssetBundle assetBundle
		{
			get { return m_assetBundle ?? (m_assetBundle = new AssetBundle(m_error != null ? null : Resources.LoadFile(Path.GetFullPath(m_path)))); }
		}
	}
}
