using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved game. JsonUtility writes and reads the public fields (SaveGame.Save, Init).
/// </summary>
[Serializable]
public class UserData : SingletonBase<UserData>
{
    public int Coin;
    public int Diamond;
    public int level_process = 1;
    public int last_id_char_played;

    // Level of the item worn in each bag slot; 0 = none.
    public int weapon_equipment_char_level;
    public int armor_equipment_char_level;
    public int shield_equipment_char_level;
    public int trinket_equipment_char_level;

    // One entry per box / item in each tab: its level.
    public List<int> weapon_box = new List<int>();
    public List<int> armor_box = new List<int>();
    public List<int> shield_box = new List<int>();
    public List<int> trinket_box = new List<int>();
    public List<int> weapon_items = new List<int>();
    public List<int> armor_items = new List<int>();
    public List<int> shield_items = new List<int>();
    public List<int> trinket_items = new List<int>();

    // Index = GearEnum.GearId / AbilityEnum.AbilityId.
    public float[] gears = new float[Enum.GetValues(typeof(GearEnum.GearId)).Length];
    public float[] abilities = new float[Enum.GetValues(typeof(AbilityEnum.AbilityId)).Length];

    public List<BoostData> boosts = new List<BoostData>();
    public List<int> tutorials_completed = new List<int>();

    /// <summary>
    /// Every field from the saved JSON, or from a new UserData's when nothing is saved.
    /// </summary>
    public override void Init()
    {
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(SaveGame.KEY_USER_DATA, JsonUtility.ToJson(new UserData())), this);
    }

    #region Inventory
    public List<int> GetBoxArrayLevel(TabInventoryId tab)
    {
        switch (tab)
        {
            case TabInventoryId.Weapons: return weapon_box;
            case TabInventoryId.Armor: return armor_box;
            case TabInventoryId.Shield: return shield_box;
            case TabInventoryId.Trinket: return trinket_box;
            default: return new List<int>();
        }
    }

    public List<int> GetEquipmentArrayLevel(TabInventoryId tab)
    {
        switch (tab)
        {
            case TabInventoryId.Weapons: return weapon_items;
            case TabInventoryId.Armor: return armor_items;
            case TabInventoryId.Shield: return shield_items;
            case TabInventoryId.Trinket: return trinket_items;
            default: return new List<int>();
        }
    }

    public void SetBox(int level, TabInventoryId tab) => GetBoxArrayLevel(tab).Add(level);
    public void RemoveBox(int level, TabInventoryId tab) => GetBoxArrayLevel(tab).Remove(level);
    public void SetEquipment(int level, TabInventoryId tab) => GetEquipmentArrayLevel(tab).Add(level);
    public void RemoveEquipment(int level, TabInventoryId tab) => GetEquipmentArrayLevel(tab).Remove(level);

    /// <summary>
    /// One entry of old_level becomes new_level.
    /// </summary>
    public void UpdateEquipment(int old_level, int new_level, TabInventoryId tab)
    {
        List<int> list = GetEquipmentArrayLevel(tab);
        int index = list.IndexOf(old_level);
        if (index >= 0) list[index] = new_level;
    }
    #endregion

    #region Gears, abilities, boosts, tutorials
    public float GetValueGear(int gear_id) => gear_id >= 0 && gear_id < gears.Length ? gears[gear_id] : 0;

    public float GetValueAbility(int ability_id) => ability_id >= 0 && ability_id < abilities.Length ? abilities[ability_id] : 0;

    /// <summary>
    /// The saved BoostData of that id, else one with that id and zeros.
    /// </summary>
    public BoostData GetBoostData(int boost_id)
    {
        foreach (BoostData boost in boosts)
        {
            if (boost.id == boost_id) return boost;
        }
        return new BoostData { id = boost_id };
    }

    public bool IsTutorialCompleted(int tutorial_id) => tutorials_completed.Contains(tutorial_id);

    public void SetTutorialCompleted(int tutorial_id)
    {
        if (!tutorials_completed.Contains(tutorial_id)) tutorials_completed.Add(tutorial_id);
    }
    #endregion
}
