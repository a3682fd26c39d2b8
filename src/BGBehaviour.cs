using UnityEngine;

/// <summary>
/// A background or foreground tile that GameManager scrolls.
/// </summary>
public class BGBehaviour : MonoBehaviour
{
    [SerializeField] private SpriteRenderer render;

    /// <summary>
    /// The sprite's world size.
    /// </summary>
    public Vector3 GetSize() => render.sprite.bounds.size;

    public Vector3 GetPosition() => transform.position;

    /// <summary>
    /// Back to its pool through its PoolGlobalComponent; a tile without one is destroyed.
    /// </summary>
    public void ReturnToPool()
    {
        PoolGlobalComponent pool = GetComponent<PoolGlobalComponent>();
        if (pool != null) pool.ReturnPools();
        else Destroy(gameObject);
    }
}
