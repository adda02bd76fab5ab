/*
 * Spawn builds a key from path plus name. It pops a free instance from that key's stack, or loads
 * the prefab from Resources and instantiates it, then records the object's key in dicSpawned.
 * Despawn reads that record to push the object back onto the matching stack. Both maps are static,
 * and the root is created on first use.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Pools prefab instances by resource path: a despawned object is kept, inactive, under the pool root
/// (which survives scene loads) and handed out again by the next Spawn of the same prefab.
/// </summary>
public static class PoolManager
{
    private static Transform root;
    private static Dictionary<string, Stack<GameObject>> dicFree = new Dictionary<string, Stack<GameObject>>();
    private static Dictionary<GameObject, string> dicSpawned = new Dictionary<GameObject, string>();

    private static Transform Root
    {
        get
        {
            // On first use, or after the old root was destroyed, both maps are emptied along with
            // making a new root.
            if (root == null)
            {
                root = new GameObject("PoolManager").transform;
                Object.DontDestroyOnLoad(root.gameObject);
                dicFree.Clear();
                dicSpawned.Clear();
            }
            return root;
        }
    }

    public static Task<T> Spawn<T>(string name, string path, Vector3 pos = default, Transform parent = null) where T : Component
    {
        // Runs synchronously, so the task is already complete; its result is null when the object
        // has no T.
        return Task.FromResult(Spawn(name, path, pos, parent).GetComponent<T>());
    }

    public static GameObject Spawn(string name, string path, Vector3 pos, Transform parent)
    {
        // Path and name are joined with no separator, e.g. "Effects/" + "Hit" gives "Effects/Hit".
        string key = path + name;
        Transform tranParent = parent != null ? parent : Root;
        GameObject go = null;
        if (dicFree.TryGetValue(key, out var free))
        {
            // Skips entries destroyed while pooled, which Unity compares equal to null.
            while (free.Count > 0 && go == null)
            {
                go = free.Pop();
            }
        }
        if (go == null)
        {
            var prefab = Resources.Load<GameObject>(key);
            // Made under the active pool root, so its Awake has run whatever the parent's state.
            go = Object.Instantiate(prefab, pos, prefab.transform.rotation, Root);
            go.name = name;
            go.transform.SetParent(tranParent);
        }
        else
        {
            go.transform.SetParent(tranParent);
            go.transform.position = pos;
            go.SetActive(true);
        }
        dicSpawned[go] = key;
        return go;
    }

    public static void Despawn(GameObject go)
    {
        // Objects not handed out by Spawn, or already despawned, are ignored, so a second Despawn
        // never pushes one object twice.
        if (go == null || !dicSpawned.TryGetValue(go, out var key))
        {
            return;
        }
        dicSpawned.Remove(go);
        go.SetActive(false);
        go.transform.SetParent(Root);
        if (!dicFree.TryGetValue(key, out var free))
        {
            dicFree[key] = free = new Stack<GameObject>();
        }
        free.Push(go);
    }

    public static void DespawnAll()
    {
        // Copies the keys first because Despawn removes entries from dicSpawned inside the loop.
        foreach (var go in new List<GameObject>(dicSpawned.Keys))
        {
            Despawn(go);
        }
    }
}
