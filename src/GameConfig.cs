/*
 * Serializable set of gameplay limits: maximum item levels, craft count and time, inventory slots
 * per item type, enemies per level, and gold drop values.
 */
using UnityEngine;

[System.Serializable]
public class GameConfig
{
    /// <summary>
    /// Static shared reference that this class never assigns, so it stays null until other code
    /// sets it.
    /// </summary>
    public static GameConfig Instance;

    public int max_weapons_level = 30;
    public int max_armor_level = 30;
    public int max_shield_level = 16;
    public int max_trinket_level = 6;

    public int maximum_item_craft = 5;
    public float max_time_craft = 6.0f;


    public int max_weapons_in_inventory = 4;
    public int max_shield_in_inventory = 4;
    public int max_trinket_in_inventory = 4;
    public int max_armor_in_inventory = 4;

    public int default_item_craft_level = 1;

    public int max_enemy_each_lvl = 10;

    public int min_gold_drop = 1;
    public int max_gold_drop = 3;

    public float rate_drop_gold = 0.25f;

    public float rate_def_to_effect_dmg = 0.7f;
}
