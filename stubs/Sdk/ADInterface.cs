// Stand-in for the publisher's SDK (ads). No ad network and no network at all: it prints what was
// asked. A rewarded video answers false unless a test has called AnswerVideoForTests(true).
using System;
using UnityEngine;

public class ADInterface : MonoSingletonBase<ADInterface>
{
    private static bool video_answer;

    /// <summary>
    /// For tests only: the answer that later rewarded videos give.
    /// </summary>
    public static void AnswerVideoForTests(bool answer) => video_answer = answer;

    public override void Init() => Debug.Log("[sdk] ad init");

    public void SendADEvent(ADType type, ADSpot spot) => Debug.Log($"[sdk] interstitial asked: {type} {spot}");

    public void SendADVideoEvent(ADType type, ADSpot spot, Action<bool> on_result)
    {
        Debug.Log($"[sdk] rewarded video asked: {type} {spot} -> {video_answer}");
        on_result?.Invoke(video_answer);
    }
}
