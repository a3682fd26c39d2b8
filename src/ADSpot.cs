/*
 * Lists the ADSpot values; with no explicit numbers, Complete is 0 and so is the default of any
 * unset ADSpot.
 */
using UnityEngine;

public enum ADSpot
{
    Complete,
    Fail,
    OpenBox,
    OpenStore,
    OpenSkillPanel,
    OpenGearPanel,
    OpenBoostPanel,
    GetGiftBag,
    GetDiamond,
    UpgradeBoost,
    UpgradeGear,
    UseSkill,
    RestoreHealth,
    WelfareGift,
    ExitReward
}
