using System;

/// <summary>
/// One row of Resources/Data/trinkets: the stats of a trinket level.
/// </summary>
[Serializable]
public class Trinket
{
    public int mindmg;
    public int maxdmg;
    public Ability[] ability;
}
