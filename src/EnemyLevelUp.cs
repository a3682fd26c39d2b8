/*
 * Serializable table of growth rates for damage, defence, hp and gold, one entry per level step.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyLevelUp
{
    public LevelUpProperty[] lvl_up;

    [Serializable]
    public struct LevelUpProperty
    {
        public float dmg;
        public float def;
        public float hp;
        public float gold;
    }
}
