/*
 * Lists the ADType values, numbered 0 to 5 in declaration order.
 */
using UnityEngine;
public enum ADType
{
    RewardVideoAD,
    SceneVideoAD,
    CPAD,
    RedGift,
    NativeStartAD,
    NativeEndAD
}
