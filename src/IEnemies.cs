/*
 * Declares IEnemies: Init with EnemyData and a boss flag, a return to the pool, and 2D position
 * access.
 */
using UnityEngine;

public interface IEnemies
{
    public void Init(EnemyData param, bool _is_boss);

    public void ReturnToPool();
    
    public void SetPosition(Vector2 position);

    public Vector2 GetPosition();
}
