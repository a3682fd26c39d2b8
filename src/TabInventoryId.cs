/*
 * Lists the TabInventoryId values; None is 0 and Trinket is 4.
 */
using UnityEngine;

public enum TabInventoryId
{
    None,
    Weapons,
    Armor,
    Shield, 
    Trinket
}
