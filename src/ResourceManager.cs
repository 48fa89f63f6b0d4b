/*
 * Lazily created singleton that caches assets. RetrieveObject lowercases keys and caches results
 * under them, loading from Resources when the key contains "resources". PreLoadEffect and
 * PreLoadUI bulk-load the effects and ui Resources folders into a dictionary and a list, which
 * RetrieveEffect and RetrieveUI then search by exact name. LoadObject falls back to queuing an
 * asset-bundle download, and its callback AddResource stores the bundle's main asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager
{
	public static ResourceManager s_resourceManager;
	
	public Dictionary<string, Object>		m_resourceMap = new Dictionary<string, Object>();
	public List<Object>						m_uiList = new List<Object>();
	public List<Object>						m_effectList = new List<Object>();
	
	//Object 에 대한 dictionary
	public Dictionary<string, GameObject>	m_effectDictionary = new Dictionary<string, GameObject>();
	
	
	public static ResourceManager Instance
	{
		get
		{
			if (s_resourceManager == null)
				s_resourceManager = new ResourceManager();

			return s_resourceManager;
		}
	}

	bool IsContainsKey(string key)
	{
		return m_resourceMap.ContainsKey(key);
	}

	/// <summary>
	/// Keys are lowercased, so spellings that differ only in case share one entry. A failed load is
	/// cached as null, so later calls for that key return null without retrying.
	/// </summary>
	public T RetrieveObject<T>(string key) where T : UnityEngine.Object
	{
		key = key.ToLower();
		if (IsContainsKey(key))
			return m_resourceMap[key] as T;

		T asset = null;
		
		// The source is chosen by substring; e.g. "resources/ui/button" loads "ui/button" from
		// Resources. A key containing neither word stays null.
		if (key.Contains("resources"))
		{
			asset = LoadObjectFromResources(key) as T;
		}
		else if (key.Contains("assetbundle"))
		{
			asset = LoadResourceFromAssetBundle(key) as T;
		}

		if (null == asset)
		{
			Debug.Log(string.Format("There isn't resource of named \"{0}\".", key));
		}

		m_resourceMap.Add(key, asset);

		return asset;
	}
	
	/// <summary>
	/// Matches the exact-case name. On a miss it logs, pauses the editor with Debug.Break and
	/// returns null.
	/// </summary>
	public GameObject RetrieveEffect(string key)
	{
		GameObject effect = null;
		m_effectDictionary.TryGetValue(key, out effect);
		
		
		Debug.Log("EffectCount : " + m_effectDictionary.Count);
		
		if (null == effect)
		{
			Debug.Log("Invalid Effect Name..! : " + key);
			Debug.Break();
			
			return null;
		}
		
		return effect;
	}
	
	public GameObject RetrieveUI(string key)
	{
		// Linear search of the preloaded ui assets for a GameObject with the exact name; PreLoadUI
		// or ReloadUI must run first, or every lookup misses.
		Object retUI = m_uiList.Find((rhs) => rhs.name == key && rhs.GetType() == typeof(GameObject));
		
		if (null == retUI)
		{
			Debug.Log("Invalid Effect Name..! : " + key);
			Debug.Break();
			
			return null;
		}
		
		return retUI as GameObject;
	}
	
	public void ReloadUI()
	{
		// PreLoadUI appends, so the list is cleared first to avoid duplicate entries.
		m_uiList.Clear();
		
		PreLoadUI();
	}
	
	Object LoadObjectFromResources(string key)
	{
		string subpath = key.Replace("resources/", string.Empty);
		return Resources.Load(subpath);
	}

	Object LoadResourceFromAssetBundle(string key)
	{
		return null;
	}

	/// <summary>
	/// Caches under the key as given, without lowercasing. On a Resources miss it returns null now,
	/// and the download callback stores the asset later.
	/// </summary>
	Object LoadObject(string key)
	{
		Object resource  =  Resources.Load(key);

		if(null != resource)
		{
			m_resourceMap.Add(key, resource);
		}
		else
		{
			AssetBundleLoaderManager.ReserveToLoadResource(key, AddResource);
		}

		return resource;
	}
	
	/// <summary>
	/// Runs once the download completes; Dictionary.Add throws if the key is already stored.
	/// </summary>
	void AddResource(string key, WWW assetBundleLoader)
	{
		assetBundleLoader.assetBundle.LoadAll();

		if(null != assetBundleLoader.assetBundle.mainAsset)
		{
			m_resourceMap.Add(key, assetBundleLoader.assetBundle.mainAsset);
		}
	}
	
	
	//Particle, 즉 EFfect 들을 불러들이고 Dictionary 에 넣어주는 과정
	public void PreLoadEffect()
	{
		Object[] totalSource = Resources.LoadAll("effects");
		
		for (int i = 0; i < totalSource.Length; ++i)
		{
			GameObject source = totalSource[i] as GameObject;
			// Keeps only GameObjects that have no EffectElement. A repeated name keeps the first
			// asset and logs the duplicate.
			if (null != source && null == source.GetComponent<EffectElement>())
			{
				if (m_effectDictionary.ContainsKey(source.name))
				{
					Debug.Log("try to preload existed effect : " + source.name);
				}
				else
				{
					m_effectDictionary.Add(source.name, source);
				}
			}
		}
	}
	
	public void PreLoadUI()
	{
		Object[] totalSource = Resources.LoadAll("ui");
		
		// Appends without clearing, so a second call doubles the entries, though Find still
		// returns the first match.
		m_uiList.AddRange(totalSource);
	}

	public static GameObject CreateImage(string resourcePath, GameObject parent)
	{
		GameObject spriteResource = Instance.RetrieveUI(resourcePath);

		if(null == spriteResource)
		{
			Debug.Log("There isn't image resource..!!");
			return null;
		}

		GameObject spriteObject = UnityEngine.Object.Instantiate(spriteResource) as GameObject;
		// Instantiate adds "(Clone)" to the name, so the prefab's name is restored.
		spriteObject.name = spriteResource.name;

		if (null != parent) {
			// After parenting, the local transform is reset so the image sits at the parent's
			// origin with its rotation and scale, and it takes the parent's layer.
			spriteObject.transform.parent = parent.transform;
			spriteObject.transform.localPosition = Vector3.zero;
			spriteObject.transform.localRotation = Quaternion.identity;
			spriteObject.transform.localScale = Vector3.one;
			spriteObject.layer = parent.layer;
		}

		// The prefab must carry an Image component, or this line throws.
		spriteObject.GetComponent<Image>().CreateQuad();

		return spriteObject;
	}
}
