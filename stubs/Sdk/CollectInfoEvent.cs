// Stand-in for the publisher's SDK (analytics). No network: it prints the event.
using UnityEngine;

public static class CollectInfoEvent
{
    public enum EventType { GameLevel, AD_Gift_1, AD_Treatment }

    public static void SendEvent(EventType type, string[] values) => Debug.Log($"[sdk] event {type}: {string.Join(", ", values ?? new string[0])}");
}
