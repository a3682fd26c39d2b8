/*
 * Armor equipment node. Init loads the level's Armor row and icon from the AppManager and
 * Inventory singletons, and the getters report that row's stats.
 */
using UnityEngine;

public class EArmor : INode
{
    private Armor data;

    public override void Init(int _level)
    {
        base.Init(_level);

        // The getters read this row, so Init must run before any of them is called.
        data = Singleton<AppManager>.Instance.GetDataArmor(_level);
        SetIcon(Singleton<Inventory>.Instance.GetArmorIcon(_level));
    }

    public override int GetDef() => data.def;
    public override int GetHp() => data.hp;
    public override Ability[] GetAbility() => data.ability;

    public override void ReturnToPools() => PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.ArmorIcon, transform);
}
