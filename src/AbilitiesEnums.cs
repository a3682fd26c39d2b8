/*
 * Defines AbilityId, whose None member is 0, and the serializable Ability pair of an id and a
 * value.
 */
using UnityEngine;

public static class AbilityEnum
{
    public enum AbilityId
    {
        None,
        IncreaseLeechLife,
        IncreaseDamage,
        IncreaseDef,
        IncreaseCritRate,
        IncreaseCritDamage,
        IncreaseCoinEarn,
        IncreaseAttackSpeed
    }
}
/// <summary>
/// Ability stores id as a plain int rather than as an AbilityId.
/// </summary>
[System.Serializable]
public struct Ability
{
    public int id;
    public float value;
}
