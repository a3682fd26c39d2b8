/*
 * Lists the GearId values; None is 0 and RaiseSlotCraft is 6.
 */
using UnityEngine;

public static class GearEnum
{
    public enum GearId
    {
        None,
        DecreaseCraftCoolDown,
        IncreaseSlotArmor,
        IncreaseSlotShield,
        IncreaseSlotTrinket,
        IncreaseSlotWeapon,
        RaiseSlotCraft
    }
}
