using UnityEngine;

/// <summary>
/// A pooled object that knows how to return itself to its pool.
/// </summary>
public abstract class PoolComponent : MonoBehaviour
{
    public abstract void ReturnPools();
}
