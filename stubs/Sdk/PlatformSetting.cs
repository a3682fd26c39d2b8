// Stand-in for the publisher's SDK (the more-games page). No network: it prints what was asked.
using UnityEngine;

public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
    public override void Init() { }

    public void MoreGame() => Debug.Log("[sdk] more games page asked");
}
