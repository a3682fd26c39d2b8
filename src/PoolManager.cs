using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive transforms by int key. Fields are set at construction, so registers can fill it
/// from their Awake before this one's Awake runs.
/// </summary>
public class PoolManager<T> : Singleton<T> where T : MonoBehaviour
{
    private readonly Dictionary<int, List<Transform>> pools = new Dictionary<int, List<Transform>>();
    private readonly List<PoolRegister> registers = new List<PoolRegister>();

    /// <summary>
    /// Deactivates the object and keeps it under the key (once).
    /// </summary>
    public void SetPools(int key, Transform pool)
    {
        if (pool == null) return;
        pool.gameObject.SetActive(false);
        if (!pools.TryGetValue(key, out var list)) pools[key] = list = new List<Transform>();
        if (!list.Contains(pool)) list.Add(pool);
    }

    /// <summary>
    /// A kept object (destroyed ones are skipped), else a new one from a register that expands,
    /// else null. Activated when IsEnable.
    /// </summary>
    public Transform GetPools(int key, bool IsEnable)
    {
        Transform pool = null;
        if (pools.TryGetValue(key, out var list))
        {
            while (pool == null && list.Count > 0)
            {
                pool = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }

        for (var i = 0; pool == null && i < registers.Count; i++)
        {
            if (registers[i] != null) pool = registers[i].InstancePool(key);
        }

        if (pool == null) return null;
        if (IsEnable) pool.gameObject.SetActive(true);
        return pool;
    }

    public void RegisterPoolExtension(PoolRegister register)
    {
        if (register != null && !registers.Contains(register)) registers.Add(register);
    }

    public void RemovePoolExtension(PoolRegister register) => registers.Remove(register);

    /// <summary>
    /// Forgets the key's kept objects, destroying them when IsDestroy.
    /// </summary>
    public void RemovePoolKeys(int key, bool IsDestroy)
    {
        if (!pools.TryGetValue(key, out var list)) return;
        pools.Remove(key);
        if (!IsDestroy) return;
        foreach (var pool in list)
        {
            if (pool != null) Destroy(pool.gameObject);
        }
    }
}
