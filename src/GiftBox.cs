using UnityEngine;

/// <summary>
/// A crafted box in a tab; a tap opens it into an item.
/// </summary>
public class GiftBox : INode
{
    private TabInventoryId tab;

    public void SetTab(TabInventoryId _tab) => tab = _tab;

    /// <summary>
    /// Opens the box: it leaves the tab's box list and goes back to the pool, and an item of
    /// GetLevelByGame's level takes its place. The tab's count stays the same.
    /// </summary>
    public override void TouchBusy()
    {
        Inventory inventory = Singleton<Inventory>.Instance;
        Vector3 position = GetPosition();

        inventory.RemoveBoxInTab(this, tab);
        ReturnToPools();

        int level = inventory.GetLevelByGame(tab);
        // InstanceEquipmentIcon counts the item as one more: the box it replaces counted already.
        inventory.InstanceEquipmentIcon(level, tab, position);
        inventory.DecreaseCountInventory(tab);

        GameManager.Instance.InitFx(PoolEnums.PoolFxId.fx_unbox, position);
        AudioEnums.SoundId.Fx_UnBox.PlayAudioSound();
    }

    public override void ReturnToPools() => PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.Box, transform);
}
