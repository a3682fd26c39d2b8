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

    /// <summary>
    /// A copy with damage, def and hp raised by those rates (0.5 = +50%); this row never changes.
    /// </summary>
    public EnemyData Grown(float rate_dmg, float rate_def, float rate_hp)
    {
        return new EnemyData
        {
            id = id,
            min_dmg = (int)(min_dmg * (1 + rate_dmg)),
            max_dmg = (int)(max_dmg * (1 + rate_dmg)),
            def = (int)(def * (1 + rate_def)),
            spd = spd,
            hp = (int)(hp * (1 + rate_hp)),
            block_change = block_change
        };
    }
}
