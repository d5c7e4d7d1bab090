using System.Collections.Generic;
using UnityEngine;

// Keeps released objects per key until Get hands them out again. It stores only: callers load a new
// object themselves when Get returns null, and choose whether a pooled object stays active.
public class MemoryPoolManager : MonoSingleton<MemoryPoolManager>
{
    protected Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();

    public T Get<T>(string key) where T : Object
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(key, out pool))
            return null;

        while (0 < pool.Count)
        {
            GameObject go = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            // Skip objects destroyed while pooled (e.g. by a scene change).
            if (go != null)
                return go as T;
        }
        return null;
    }

    public void Release(string key, GameObject go)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            _pools.Add(key, pool);
        }

        if (!pool.Contains(go))
            pool.Add(go);
    }
}
