using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResMgr
{
    public static ResMgr Ins;

    private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Init()
    {
        Ins = new ResMgr();
    }

    public GameObject LoadPrefab(string path)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(path, out prefab))
        {
            prefab = prefabs[path] = Resources.Load<GameObject>(path);
        }
        return prefab;
    }

    /// <summary>
    /// Preloads a prefab (views live under "UI/") into the cache, or only loads it when keep is false.
    /// </summary>
    public IEnumerator LoadAB(string name, Action<GameObject> onLoaded = null, bool keep = true)
    {
        GameObject prefab = keep ? LoadPrefab(name) : Resources.Load<GameObject>(name);
        yield return null;
        if (onLoaded != null)
        {
            onLoaded(prefab);
        }
    }
}
