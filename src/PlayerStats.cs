/*
 * Holds the serializable base player stats and a separate set of ability bonus values, both as
 * plain public fields. CloneValue copies another instance's values into this one, so an existing
 * object can be refreshed in place.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerStats {
    public int id;
    public int min_dmg;
    public int max_dmg;
    public int def;
    public float block_change;
    public float leech_life;
    public float crit_rate;
    public float crit_damage;
    public float hp;
    public float spd;

    /// <summary>
    /// Copies all ten fields. A field added to the class must also be added here, or it will not be
    /// copied.
    /// </summary>
    public void CloneValue(PlayerStats stats){
        id = stats.id;
        min_dmg = stats.min_dmg;
        max_dmg = stats.max_dmg;
        def = stats.def;
        block_change = stats.block_change;
        leech_life = stats.leech_life;
        crit_rate = stats.crit_rate;
        crit_damage = stats.crit_damage;
        hp = stats.hp;
        spd = stats.spd;
    }
}

public class PlayerAbilityAddition {
    public float value_dmg;
    public float value_def;
    public float value_leech_life;
    public float value_critical_rate;
    public float value_critical_dmg;
    public float value_attack_speed;
    public float value_hp;
    public float value_earn_coin;

}
