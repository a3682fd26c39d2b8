using UnityEngine;

public static class EnemiesEnum
{
    /// <summary>
    /// The 0-based rows that are no boss (GameManager.bossId makes rows 9, 8, 7, 4, 5 the bosses).
    /// </summary>
    private static readonly int[] normal_ids = { 0, 1, 2, 3, 6 };

    public static int GetRandomId() => normal_ids[Random.Range(0, normal_ids.Length)];

    /// <summary>
    /// Row 0 is Enemy_1; rows 1 to 9 are Enemy_2 to Enemy_10, which follow Enemy_1 with a gap.
    /// </summary>
    public static PoolEnums.PoolGlobalId GetPoolId(int id)
    {
        return id == 0 ? PoolEnums.PoolGlobalId.Enemy_1 : PoolEnums.PoolGlobalId.Enemy_2 + (id - 1);
    }
}
