using System;

/// <summary>
/// One row of Resources/Data/armor: the stats of an armor level.
/// </summary>
[Serializable]
public class Armor
{
    public int def;
    public int hp;
    public Ability[] ability;
}
