/*
 * Lists the ActionID values; None is 0, so an unset ActionID reads as None.
 */
using UnityEngine;

public static class ActionEnums
{
    public enum ActionID
    {
        None,
        RefreshInventoryCount,
        UpgradeItemCell,
        RefreshCoin,
        RefreshDiamond,
        RefreshAds,
        AddDiamondUI,
        AddCoinUI,
        RefreshAbility,
        RefreshGear,
        RefreshBoost
    }
}
