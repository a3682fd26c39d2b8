using System;

/// <summary>
/// One row of Resources/Data/shields: the stats of a shield level.
/// </summary>
[Serializable]
public class Shield
{
    public int def;
    public float block_change;
    public Ability[] ability;
}
