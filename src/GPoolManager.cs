using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses objects made from Resources prefabs. Add hands out an object under the holder: one taken
/// back from the pool comes inactive, a newly made one as Instantiate made it (its scripts awake);
/// Delete deactivates it and keeps it for the next Add of the same prefab. The caller activates what
/// it gets.
/// </summary>
public class GPoolManager : GSingletonMono<GPoolManager>
{
    private Dictionary<string, List<GameObject>> m_hashPool = new Dictionary<string, List<GameObject>>();
    private Dictionary<GameObject, string> m_hashPath = new Dictionary<GameObject, string>();

    public GameObject Add(string pathPrefab, Transform holder)
    {
        GameObject go = null;
        List<GameObject> listPool;
        if (m_hashPool.TryGetValue(pathPrefab, out listPool))
        {
            // Pooled objects left under a scene that was unloaded are gone; they are skipped.
            while (null == go && 0 < listPool.Count)
            {
                go = listPool[listPool.Count - 1];
                listPool.RemoveAt(listPool.Count - 1);
            }
        }

        if (null == go)
        {
            Object prefab = Resources.Load(pathPrefab);
            if (null == prefab)
                return null;

            go = Instantiate(prefab) as GameObject;
            if (null == go)
                return null;

            m_hashPath[go] = pathPrefab;
        }

        Transform tm = go.transform;
        tm.parent = holder;
        tm.localPosition = Vector3.zero;
        tm.localScale = Vector3.one;
        return go;
    }

    public void Delete(GameObject go)
    {
        if (null == go)
            return;

        string pathPrefab;
        if (false == m_hashPath.TryGetValue(go, out pathPrefab))
        {
            // Not made by the pool: nothing to keep it for.
            Destroy(go);
            return;
        }

        go.SetActive(false);
        go.transform.parent = transform;

        List<GameObject> listPool;
        if (false == m_hashPool.TryGetValue(pathPrefab, out listPool))
        {
            listPool = new List<GameObject>();
            m_hashPool.Add(pathPrefab, listPool);
        }
        if (false == listPool.Contains(go))
            listPool.Add(go);
    }
}
