/*
 * Defines the integer ids PoolFxId and PoolGlobalId, each with None as 0.
 */
using UnityEngine;
using UnityEngine.Serialization;

public static class PoolEnums
{
    public enum PoolFxId
    {
        None,
        fx_unbox,
        fx_diamond,
        fx_gold,
        fx_hit_damage_number,
        fx_smoke,
        fx_merge,
        fx_hit,
        fx_number_hp,
        fx_recover_hp
    }

    public enum PoolGlobalId
    {
        None,
        Player,
        /// <summary>
        /// WeaponIcon is pinned to 3, so value 2 is unused and later members count on from it:
        /// ArmorIcon is 4, Enemy_1 is 7, Enemy_10 is 21 and Boost_Icon is 23.
        /// </summary>
        WeaponIcon = 3,
        ArmorIcon,
        ShieldIcon,
        TrinketIcon,
        Enemy_1,
        Box,
        BG_1,
        FG_1,
        Skill_property,
        Gear_property,
        Enemy_2,
        Enemy_3,
        Enemy_4,
        Enemy_5,
        Enemy_6,
        Enemy_7,
        Enemy_8,
        Enemy_9,
        Enemy_10,
        Boost_property,
        Boost_Icon,
    }
}
