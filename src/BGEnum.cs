/// <summary>
/// Maps background and foreground ids to pools; each overload returns its one pool for any id.
/// </summary>
public static class BGEnum
{
    public enum BGId
    {
        BG_1
    }

    public enum FGId
    {
        FG_1
    }

    public static PoolEnums.PoolGlobalId GetPoolId(BGId id) => PoolEnums.PoolGlobalId.BG_1;

    public static PoolEnums.PoolGlobalId GetPoolId(FGId id) => PoolEnums.PoolGlobalId.FG_1;
}
