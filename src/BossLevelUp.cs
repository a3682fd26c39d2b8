/// <summary>
/// Serializable holder of four float values for dmg, def, hp and gold.
/// </summary>
[System.Serializable]
public struct BossLevelUp
{
    public float dmg;
    public float def;
    public float hp;
    public float gold;
}
