/*
 * Weapon equipment node, built like the trinket one. Init loads the level's Weapons row and icon,
 * and the overrides report its damage range and abilities.
 */
using UnityEngine;

public class EWeapons : INode
{
    private Weapons data;

    public override void Init(int _level)
    {
        // Runs first so the level and transform are stored before the row is loaded.
        base.Init(_level);
              
        data = Singleton<AppManager>.Instance.GetDataWeapons(_level);
        SetIcon(Singleton<Inventory>.Instance.GetWeaponIcon(_level));
    }
    
    public override Ability[] GetAbility() => data.ability;
    public override int GetMinDamage() => data.mindmg;
    public override int GetMaxDamage() => data.maxdmg;

    public override void ReturnToPools() => PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.WeaponIcon, transform);
}
