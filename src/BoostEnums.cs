/*
 * Defines BoostId, starting at None (0), and the serializable BoostData record.
 */
using UnityEngine;

public static class BoostEnum
{
    public enum BoostId
    {
        None,
        IncreaseDamage,
        IncreaseDef,
        IncreaseGold,
        IncreaseRateDropGold,
        NeverMiss
    }
}
/// <summary>
/// BoostData keeps id and currency_id as plain ints, next to the value, the two time fields and the
/// price.
/// </summary>
[System.Serializable]
public struct BoostData
{
    public int id;
    public float value;
    public int time_remain;
    public int time_available;
    public int currency_id;
    public int price;
}
