/*
 * Queues loaders in a static reserve list and runs at most s_processCount of them at once from a
 * static processing list. The owner must call Update every frame. Update first advances running
 * loaders and drops finished ones, then starts reserved loaders in the freed slots, so a newly
 * started loader first advances on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AssetBundleLoaderManager
{
	// static values
	static List<AssetBundleLoader>	s_reserveList = new List<AssetBundleLoader>();			// Loader 는 자신이 파괴됨과 동시에 리턴 value 에게 넘겨준 asset 을 unload 할 것이다.
	static List<AssetBundleLoader>	s_processingList = new List<AssetBundleLoader>();
	
	/// <summary>
	/// Maximum number of loaders running at the same time.
	/// </summary>
	static int s_processCount = 5;
	
	public static bool IsExistLoadingResource
	{
		get { return (s_reserveList.Count != 0 || s_processingList.Count != 0); }
	}
	
	// Methods for resource loading
	public static void ReserveToLoadResource(AssetBundleLoader resourceLoader)
	{        
		if (resourceLoader == null)
            return;
		
        s_reserveList.Add(resourceLoader);
	}
	
	public static void ReserveToLoadResource(string key, ExecuteDelegate callback)
	{
		AssetBundleLoader resourceLoader = new AssetBundleLoader(key, callback);
		ReserveToLoadResource(resourceLoader);
	}

	public static void Update()
	{
		ProcessToLoad();
		ProcessToReserve();
	}

	static void ProcessToLoad()
	{
		if (s_processingList.Count == 0)
			return;

		foreach (var loader in s_processingList)
			loader.Process();

		// IsDone turns true only when Process finds the iterator exhausted, so a loader stays here
		// for one Process call after its callback has run.
		s_processingList.RemoveAll((rhs) => rhs.IsDone);
	}

	static void ProcessToReserve()
	{
		if (s_reserveList.Count == 0)
			return;

		for (int i = 0; i < s_reserveList.Count; ++i)
		{
			// Stops when every slot is taken; e.g. with 3 loaders running and 4 reserved, two
			// start now and two wait for a later Update.
			if (s_processCount <= s_processingList.Count)
				break;

			AssetBundleLoader resourceLoader = s_reserveList[i];
			resourceLoader.Start();
			s_processingList.Add(resourceLoader);
		}

		// Only the loaders started above have IsProcessing set, so the unstarted ones keep their
		// place in the queue.
		s_reserveList.RemoveAll((rhs) => rhs.IsProcessing == true);
	}
}
