/*
 * Shield equipment node. Init loads the level's Shield row and icon, and the overrides report that
 * row's defence, block chance and abilities.
 */
using UnityEngine;

public class EShield : INode
{
    private Shield data;

    public override void Init(int _level)
    {
        base.Init(_level);

        data = Singleton<AppManager>.Instance.GetDataShield(_level);
        SetIcon(Singleton<Inventory>.Instance.GetShieldIcon(_level));
    }

    public override Ability[] GetAbility() => data.ability;
    public override int GetDef() => data.def;
    public override float GetBlockChange() => data.block_change;

    /// <summary>
    /// Sends the transform back to the global pool under the ShieldIcon id.
    /// </summary>
    public override void ReturnToPools() => PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.ShieldIcon, transform);
}
