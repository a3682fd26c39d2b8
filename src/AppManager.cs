using System;
using UnityEngine;

/// <summary>
/// Kept across scenes: the game's config, the saved game and the data tables of Resources/Data.
/// </summary>
public class AppManager : Singleton<AppManager>
{
    [SerializeField] private GameConfig game_config = new GameConfig();

    private Weapons[] weapons;
    private Armor[] armor;
    private Shield[] shields;
    private Trinket[] trinkets;
    private EnemyData[] enemies;
    private EnemyLevelUp enemy_level_up;
    private BossLevelUp boss_level_up;
    private PlayerStats[] player_stats;

    /// <summary>
    /// The growth applied to the enemies made from now on.
    /// </summary>
    private EnemyLevelUp.LevelUpProperty enemy_value_level_up;

    /// <summary>
    /// JsonUtility reads no top-level array: a table file is an object with one array, "data".
    /// </summary>
    [Serializable]
    private class Table<T>
    {
        public T[] data;
    }

    #region Unity
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        GameConfig.Instance = game_config;
        UserData.Instance.Init();
        LoadData();
        UpdateEnemyValueLevelUp(GetDataEnemyLevelUp(UserData.Instance.level_process));
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause) SaveGame.Save();
    }

    private void OnApplicationQuit()
    {
        SaveGame.Save();
    }
    #endregion

    #region Data
    private static string ReadText(string name) => Resources.Load<TextAsset>("Data/" + name).text;

    private static T[] ReadTable<T>(string name) => JsonUtility.FromJson<Table<T>>(ReadText(name)).data;

    private void LoadData()
    {
        weapons = ReadTable<Weapons>("weapons");
        armor = ReadTable<Armor>("armor");
        shields = ReadTable<Shield>("shields");
        trinkets = ReadTable<Trinket>("trinkets");
        enemies = ReadTable<EnemyData>("enemies");
        player_stats = ReadTable<PlayerStats>("PlayerStats");
        enemy_level_up = JsonUtility.FromJson<EnemyLevelUp>(ReadText("EnemyLevelUp"));
        boss_level_up = JsonUtility.FromJson<BossLevelUp>(ReadText("BossLevelUp"));
    }

    /// <summary>
    /// index clamped into the table.
    /// </summary>
    private static T GetRow<T>(T[] table, int index) => table[Mathf.Clamp(index, 0, table.Length - 1)];

    // Level 1 is the first row.
    public Weapons GetDataWeapons(int level) => GetRow(weapons, level - 1);
    public Armor GetDataArmor(int level) => GetRow(armor, level - 1);
    public Shield GetDataShield(int level) => GetRow(shields, level - 1);
    public Trinket GetDataTrinket(int level) => GetRow(trinkets, level - 1);

    public PlayerStats GetPlayerStats(int id) => GetRow(player_stats, id);

    /// <summary>
    /// A copy of the 0-based row, with the current growth applied: the table itself never changes.
    /// </summary>
    public EnemyData GetDataEnemy(int id)
    {
        EnemyLevelUp.LevelUpProperty growth = enemy_value_level_up;
        return GetRow(enemies, id).Grown(growth.dmg, growth.def, growth.hp);
    }

    /// <summary>
    /// Level 1 is row 0; past the end, the last row.
    /// </summary>
    public EnemyLevelUp.LevelUpProperty GetDataEnemyLevelUp(int level) => GetRow(enemy_level_up.lvl_up, level - 1);

    public void UpdateEnemyValueLevelUp(EnemyLevelUp.LevelUpProperty value) => enemy_value_level_up = value;

    public EnemyLevelUp.LevelUpProperty GetEnemyValueLevelUp() => enemy_value_level_up;

    public BossLevelUp GetDataBossLevelUp() => boss_level_up;
    #endregion

    #region Damage
    /// <summary>
    /// damage less def × rate_def_to_effect_dmg, never below 0.
    /// </summary>
    public int GetRealDamage(int damage, int def)
    {
        return Mathf.Max(0, damage - (int)(def * GameConfig.Instance.rate_def_to_effect_dmg));
    }

    /// <summary>
    /// With crit_rate's chance, damage raised by crit_damage (0.5 = +50%).
    /// </summary>
    public int GetDamageWithCritical(int damage, float crit_rate, float crit_damage)
    {
        return Helper.IsMatchRandom(crit_rate) ? (int)(damage * (1 + crit_damage)) : damage;
    }
    #endregion
}
