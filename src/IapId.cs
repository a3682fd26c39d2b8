/*
 * Nests IapId, where Free is 0 and GiftBag is 3.
 */
using UnityEngine;

public static class IapEnum
{
    public enum IapId
    {
        Free,
        Diamonds,
        RemoveAds,
        GiftBag,
    }
}
