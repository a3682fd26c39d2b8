using System;

/// <summary>
/// One row of Resources/Data/weapons: the stats of a weapon level.
/// </summary>
[Serializable]
public class Weapons
{
    public int mindmg;
    public int maxdmg;
    public Ability[] ability;
}
