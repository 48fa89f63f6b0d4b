// Stand-in for the Unity engine: a bundle holding the one asset read from a local file.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		Object m_mainAsset;
		internal AssetBundle(Object mainAsset) { m_mainAsset = mainAsset; }
		public Object mainAsset { get { return m_mainAsset; } }
		public Object[] LoadAll() { return m_mainAsset == null ? new Object[0] : new Object[] { m_mainAsset }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
