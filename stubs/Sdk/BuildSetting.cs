// Stand-in for the publisher's SDK (the channel's build settings). No network.
using System;

public class BuildSetting
{
    public static BuildSetting Instance { get; } = new BuildSetting();

    public bool showCompanyInfo = true;
    public bool showMoreGame = true;
    // 0 = no channel.
    public AdChannelsType adChannel;

    public event Action<bool> IsShowCopyrightEvent;
}
