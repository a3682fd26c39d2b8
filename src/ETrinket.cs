/*
 * Trinket equipment node. Init loads the level's Trinket row and icon, and the overrides report
 * its damage range and abilities, while other stats keep the base zero.
 */
using UnityEngine;

public class ETrinket : INode
{
    private Trinket data;

    public override void Init(int _level)
    {
        base.Init(_level);

        data = Singleton<AppManager>.Instance.GetDataTrinket(_level);
        SetIcon(Singleton<Inventory>.Instance.GetTrinketIcon(_level));
    }

    public override Ability[] GetAbility() => data.ability;
    public override int GetMinDamage() => data.mindmg;
    public override int GetMaxDamage() => data.maxdmg;

    public override void ReturnToPools() => PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.TrinketIcon, transform);
}
