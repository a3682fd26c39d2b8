using UnityEngine;

[System.Serializable]
public class EnemyData
{
    /// <summary>
    /// Plain stat record for one enemy; damage is rolled between min_dmg and max_dmg.
    /// </summary>
    public int id;
    public int min_dmg;
    public int max_dmg;
    public int def;
    public float spd;
    public int hp;
    public float block_change;
}
