using UnityEngine;

/// <summary>
/// Base of the pool registers: fills a pool from its Awake and can make extra instances.
/// </summary>
public class PoolRegister : MonoBehaviour
{
    protected virtual void Awake() { }

    protected virtual void OnDestroy() { }

    protected virtual void RemovePoolKey() { }

    protected virtual void InstancePool() { }

    /// <summary>
    /// A new instance for the key, or null when this register can't make one.
    /// </summary>
    public virtual Transform InstancePool(int pool_key) => null;
}
