/// <summary>
/// Shared game state: the items in each tab, the extra slots and craft time from gears, the boosts.
/// </summary>
public static class Contains
{
    public static int Inventory_weapon_quantity;
    public static int Inventory_armor_quantity;
    public static int Inventory_shield_quantity;
    public static int Inventory_trinket_quantity;

    // Extra tab slots from the gears.
    public static int Inventory_weapon_quantity_added;
    public static int Inventory_armor_quantity_added;
    public static int Inventory_shield_quantity_added;
    public static int Inventory_trinket_quantity_added;

    public static int craft_slot_added;
    public static float time_craft_reduced;

    /// <summary>
    /// True while the boost's saved time_remain is above 0.
    /// </summary>
    public static bool isBoostOn(BoostEnum.BoostId id) => UserData.Instance.GetBoostData((int)id).time_remain > 0;

    public static bool is_never_miss => isBoostOn(BoostEnum.BoostId.NeverMiss);
}
