/*
 * Runs one side-scrolling battle: a single player stands at a spawn point while one enemy at a
 * time and chained background and foreground strips slide left past it. Awake builds state in a
 * fixed order. Each frame Update shifts cached positions, spawns a replacement enemy when the slot
 * is empty and tops up the strips, and LateUpdate then writes those positions to the transforms
 * and recycles strips that have scrolled off. Kills fill a level bar that leads to a boss, and
 * clearing a level or restarting resets the scene through InitGame. Pooled effects are also
 * spawned here, including coin and diamond bursts that credit the UI as each piece lands.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MEC;
using System.Collections.Generic;

public class GameManager : Singleton<GameManager>
{
    #region Editor

    [Header("Enemies")]
    [SerializeField]
    private Transform transform_spawn_enemies = default;

    [Header("Player")]
    [SerializeField]
    private Transform transform_spawn_player = default;

    [Header("BG")]
    [SerializeField]
    private Transform transform_spawn_bg = default;
    [SerializeField]
    private Transform transform_spawn_fg = default;

    [Header("Script")]
    [SerializeField]
    private UIPlay ui_play = default;

    [Header("黑屏Obj")]
    [SerializeField] Image mask;




    #endregion

    #region Private Var
    /// <summary>
    /// Player
    /// </summary>
    private Player player = default;
    private Vector3 position_player = default;

    /// <summary>
    /// Enemies
    /// </summary>
    private IEnemies enemy = default;
    /// <summary>
    /// True while an enemy occupies the slot; ManagerEnemy spawns only when it is false, and
    /// RemoveEnemy clears it so the next Update brings a new enemy.
    /// </summary>
    private bool is_fill_enemy = false;
    /// <summary>
    /// Keeps Update and LateUpdate idle until InitGame has finished setting up the scene.
    /// </summary>
    private bool is_ready = false;
    /// <summary>
    /// Set through SetStateMove; while true, cached positions stop advancing and off-screen strips
    /// are not recycled.
    /// </summary>
    private bool is_stop_moving = false;
    /// <summary>
    /// Set by EnableBoss and cleared by the next spawn in ManagerEnemy, so each request yields one
    /// boss.
    /// </summary>
    private bool is_enabled_release_boss = false;
    /// <summary>
    /// Cached enemy position, moved left in Update and applied in LateUpdate; InitEnemies resets it
    /// to the spawn point.
    /// </summary>
    private Vector3 position_enemies = default;

    /// <summary>
    /// Kills in the current level, clamped to max_enemy_each_lvl; reaching that value fills the bar
    /// and shows the boss notice.
    /// </summary>
    private int number_enemy_killed = 0;
    private int max_enemy_each_lvl = 0;



    /// <summary>
    /// Local position of BG Group
    /// </summary>
    private Vector3 local_position_bg = default;
    /// <summary>
    /// World position of BG group
    /// </summary>
    private Vector3 world_position_group_Bg = default;


    /// <summary>
    /// Local position of FG Group
    /// </summary>
    private Vector3 local_position_fg = default;
    /// <summary>
    /// World position of FG Group
    /// </summary>
    private Vector3 world_position_group_fg = default;

    /// <summary>
    /// Scroll speed in units per second; the foreground group moves at half of it, e.g. 3 and 1.5.
    /// </summary>
    private float speed_moving = 0;
    /// <summary>
    /// Half width of the most recently placed strip, added before the next strip's own half width
    /// so their edges meet.
    /// </summary>
    private float last_half_size_x_bg = 0;
    private float last_half_size_x_fg = 0;

    /// <summary>
    /// Transform Of BG in Scene
    /// </summary>
    private List<BGBehaviour> transform_bg_group = new List<BGBehaviour>();

    /// <summary>
    /// Transform Of FG in Scene
    /// </summary>
    private List<BGBehaviour> transform_fg_group = new List<BGBehaviour>();
    /// <summary>
    /// Kept equal to the list count by the add and remove methods; ManagerBackground tops each
    /// group up to four pieces.
    /// </summary>
    private int count_transform_bg_group = 0;
    private int count_transform_fg_group = 0;

    /// <summary>
    /// Stored so RemoveEvent can unregister the same delegate instance that was registered.
    /// </summary>
    private System.Action<object> action_refresh_ability = default;

    #endregion

    
    /// <summary>
    /// Entries are reduced by one in InitEnemies before being used as enemy ids.
    /// </summary>
    private int[] bossId = { 10, 9, 8, 5, 6 };//boss怪的Enemies.json顺序不是10-6,所以手动标出

    #region Unity
    /// <summary>
    /// Order matters: InitParameter creates the lists and caches the group positions and the
    /// per-level kill limit that InitGame reads, and the ability handler is registered once the
    /// player exists.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        InitParameter();
        InitGame();
        InitEvent();
        InitStart();
    }

    /// <summary>
    /// Shows the how-to-play tutorial only until it has been completed.
    /// </summary>
    private void InitStart()
    {
        if (!TutorialManagerExtension.IsTutorialCompleted(TutorialEnums.TutorialId.HowToPlayGame))
        {
            TutorialManagerExtension.ExecuteTutorial(TutorialEnums.TutorialId.HowToPlayGame);
        }
    }

    /// <summary>
    /// The player was parented under this object in InitPlayer, so it is handed back to the global
    /// pool before the ability handler is removed.
    /// </summary>
    protected override void OnDestroy()
    {
        if (player != null)
        {
            PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.Player, player.transform);
        }

        RemoveEvent();

        base.OnDestroy();
    }

    private void InitEvent()
    {
        action_refresh_ability = (param) =>
        {
            // The posted object must be a boxed int, otherwise this cast throws.
            RefreshHeroSkill((int)param);
        };
        ActionExtension.RegisterActionEvent(ActionEnums.ActionID.RefreshAbility, action_refresh_ability);
    }

    private void RemoveEvent()
    {
        if (action_refresh_ability == null) return;
        ActionExtension.RemoveActionEvent(ActionEnums.ActionID.RefreshAbility, action_refresh_ability);
    }

    public bool isPauseAni;
    int total_enemy_killed;
    /// <summary>
    /// Also reads the StopPlayerAni preference each frame; a nonzero value freezes scrolling but
    /// still lets ManagerEnemy and ManagerBackground run.
    /// </summary>
    private void Update()
    {
        if (!is_ready) return;
        if (is_stop_moving) return;
        if (PlayerPrefs.GetInt("StopPlayerAni", 0) == 0)
        {
            position_enemies.x -= Time.deltaTime * speed_moving;
            
        }
        // Spawns only when the slot is empty, so an enemy removed through RemoveEnemy is replaced
        // on the following frame.
        ManagerEnemy();

       

        if (PlayerPrefs.GetInt("StopPlayerAni", 0) == 0)
        {
            world_position_group_Bg.x -= Time.deltaTime * speed_moving;
            // The foreground moves at half speed, e.g. 1.5 units per second against 3 for the
            // background.
            world_position_group_fg.x -= Time.deltaTime * speed_moving / 2;
        }
        // Adds at most one background and one foreground piece per frame until each group holds
        // four.
        ManagerBackground();
    }

    /// <summary>
    /// Cached positions are written even while is_stop_moving is set, but strips are recycled only
    /// while moving.
    /// </summary>
    private void LateUpdate()
    {
        if (!is_ready)
        {
            return;
        }

        if (PlayerPrefs.GetInt("StopPlayerAni", 0) == 0)
        {
            enemy.SetPosition(position_enemies);
            transform_spawn_bg.position = world_position_group_Bg;
            transform_spawn_fg.position = world_position_group_fg;
        }


        if (is_stop_moving) return;

        // Only the first piece is checked, since pieces are appended left to right; it is recycled
        // once its right edge, position plus half width, is left of x = -10, at most one per
        // frame. A 20-wide piece goes when its center passes -20.
        if (count_transform_bg_group > 0)
        {
            var bg = transform_bg_group[0];
            if (bg.GetPosition().x + bg.GetSize().x / 2 < -10f)
            {
                RemoveBackground(0);
            }

        }
        if (count_transform_fg_group > 0)
        {
            var fg = transform_fg_group[0];
            if (fg.GetPosition().x + fg.GetSize().x / 2 < -10f)
            {
                RemoveFG(0);
            }
        }
    }
    #endregion

    #region ability

    /// <summary>
    /// Ignored until InitPlayer has set a player.
    /// </summary>
    private void RefreshHeroSkill(int ability_id)
    {
        if (player == null)
        {
            return;
        }
        player.RefreshHeroSkillValue(ability_id);
    }
    #endregion


    #region Actions
    /// <summary>
    /// Passing false stops scrolling and strip recycling; InitGame sets it back to moving.
    /// </summary>
    public void SetStateMove(bool is_moving)
    {
        is_stop_moving = !is_moving;
    }

    /// <summary>
    /// Frees the enemy slot; the next Update spawns a replacement at the spawn point, as a boss if
    /// EnableBoss was called.
    /// </summary>
    public void RemoveEnemy()
    {
        enemy?.ReturnToPool();
        is_fill_enemy = false;
    }

    /// <summary>
    /// Kills are ignored once the counter is full. total_enemy_killed is never reset, so it keeps
    /// counting across levels.
    /// </summary>
    public void UpdateEnemyKilled(int value_added)
    {
        if (number_enemy_killed < max_enemy_each_lvl)
        {
            number_enemy_killed += value_added;
            total_enemy_killed += value_added;

            if (number_enemy_killed >= max_enemy_each_lvl)
            {
                // Clamps overshoot: with a limit of 10, nine kills plus three gives 10, not 12.
                number_enemy_killed = max_enemy_each_lvl;
                ui_play.EnableNoticeBoss();
                // The first time the bar fills, the call-boss tutorial runs.
                if (!TutorialManagerExtension.IsTutorialCompleted(TutorialEnums.TutorialId.HowToCallBoss))
                {
                    TutorialManagerExtension.ExecuteTutorial(TutorialEnums.TutorialId.HowToCallBoss);
                }
                else
                {
                    // With max 10 and the tutorial done, total_enemy_killed reaches 20 when the bar
                    // fills on the second level, so the tutorial runs again.
                    if(total_enemy_killed >= max_enemy_each_lvl +2)
                    {
                        TutorialManagerExtension.ExecuteTutorial(TutorialEnums.TutorialId.HowToCallBoss);
                    }
                }
            }

            ui_play.UpdateProcess(number_enemy_killed, max_enemy_each_lvl, true);
        }
    }

    /// <summary>
    /// Logs the cleared level before incrementing it, resets the kill bar, saves, applies the next
    /// level's enemy values and starts NextLevel after 0.3 seconds.
    /// </summary>
    public void UpdateNextLevelProcess()
    {
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.GameLevel, new string[] { "通过关卡", UserData.Instance.level_process.ToString() });
        UserData.Instance.level_process++;
        number_enemy_killed = 0;

        ui_play.UpdateLevel(UserData.Instance.level_process);
        ui_play.UpdateProcess(number_enemy_killed, max_enemy_each_lvl, true);

        SaveGame.Save();
        AppManager.Instance.UpdateEnemyValueLevelUp(AppManager.Instance.GetDataEnemyLevelUp(UserData.Instance.level_process));

        // Invoke finds NextLevel by its name string, so renaming that method breaks this call
        // without a compile error.
        Invoke("NextLevel", 0.3f);
    }
    void NextLevel()
    {
        // Looks the player up in the scene instead of using the player field; with no Player in
        // the scene these calls throw.
        FindObjectOfType<Player>().Hp_bar.DoFill(0.99f, true);
        FindObjectOfType<Player>().ResetHp();

        FindObjectOfType<UITop>().JudgeStartGame(1, true);

        // Sends a completion ad event; one channel uses the scene video ad type and every other
        // channel uses CPAD.
        if (BuildSetting.Instance.adChannel == AdChannelsType.OPPO)
        {
            ADInterface.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.Complete);
        }
        else
        {
            ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.Complete);
        }
    }
    /// <summary>
    /// Only records the request; the boss appears when ManagerEnemy next fills an empty slot, so an
    /// enemy already present stays until RemoveEnemy.
    /// </summary>
    public void EnableBoss()
    {
        is_enabled_release_boss = true;
    }
    #endregion

    #region Game Logical

    /// <summary>
    /// Runs once from Awake; the group positions cached here are not reset by InitGame, so the
    /// groups keep scrolling from where they were.
    /// </summary>
    private void InitParameter()
    {
        transform_bg_group = new List<BGBehaviour>();
        transform_fg_group = new List<BGBehaviour>();

        speed_moving = 3f;
        world_position_group_Bg = transform_spawn_bg.position;
        world_position_group_fg = transform_spawn_fg.position;

        max_enemy_each_lvl = GameConfig.Instance.max_enemy_each_lvl;
    }

    /// <summary>
    /// Rebuilds state for a new run or level: a fresh player from the pool, an enemy in the emptied
    /// slot, strip groups restarted at local x = -15, and reset UI. RefreshGame also runs it inside
    /// UIGame's transition.
    /// </summary>
    public void InitGame()
    {
        InitPlayer(UserData.Instance.last_id_char_played, transform_spawn_player.position);

        is_fill_enemy = false;
        is_enabled_release_boss = false;

        number_enemy_killed = 0;

        enemy?.ReturnToPool();
        // is_fill_enemy and the boss request were cleared above, so this spawns a regular enemy.
        ManagerEnemy();

        for (int i = 0; i < transform_bg_group.Count; i++)
        {
            transform_bg_group[i].ReturnToPool();
        }

        count_transform_bg_group = 0;
        last_half_size_x_bg = 0;
        // Starting at -15 puts the first piece's left edge there: with width 20 its center lands
        // at -5.
        local_position_bg = new Vector3(-15, 0, 0);
        transform_bg_group.Clear();
        ManagerBackground();


        for (int i = 0; i < transform_fg_group.Count; i++)
        {
            transform_fg_group[i].ReturnToPool();
        }

        count_transform_fg_group = 0;
        last_half_size_x_fg = 0;
        local_position_fg = new Vector3(-15, 0, 0);
        transform_fg_group.Clear();

        // Update and LateUpdate start working only after the groups are rebuilt.
        is_ready = true;
        is_stop_moving = false;
        ui_play.DisableNoticeBoss();
        ui_play.UpdateLevel(UserData.Instance.level_process);
        ui_play.UpdateProcess(number_enemy_killed, max_enemy_each_lvl, true);

        SoundManagerExtension.PlayAudioMusic(AudioEnums.MusicId.Background, true, true, false);
    }

    /// <summary>
    /// Throws if the pool has no enemy. Any previous enemy goes back to the pool before the new one
    /// is taken from it, so a killed enemy that was already returned is never returned again after
    /// the pool hands it out anew.
    /// </summary>
    public void InitEnemies(Vector3 _position, bool is_enable_boss)
    {
        int id = EnemiesEnum.GetRandomId();

        if (is_enable_boss)
        {
            // Listed values become ids by subtracting one, e.g. 10 becomes 9, and that id drives
            // both the pool and data lookups.
            id = bossId[UnityEngine.Random.Range(0, bossId.Length)] - 1;
        }

        enemy?.ReturnToPool();
        Transform prefab = PoolGlobalExtension.GetPool(EnemiesEnum.GetPoolId(id), false);
        if (prefab == null)
        {
            throw new UnityException("Can not find enemies!!!");
        }

        enemy = prefab.GetComponent<IEnemies>();
        enemy.Init(AppManager.Instance.GetDataEnemy(id), is_enable_boss);
        prefab.position = _position;
        prefab.gameObject.SetActive(true);
        position_enemies = _position;
    }

    /// <summary>
    /// Takes the new player from the pool before returning the old one, parents it under this
    /// object, then runs Init, InitData with the stats for id, InitHeroSkillValue, positioning,
    /// InitState and Enable in that order.
    /// </summary>
    private void InitPlayer(int id, Vector3 _position)
    {
        Transform prefab = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.Player, false);
        if (prefab == null)
        {
            throw new UnityException("Can not find player!!!");
        }

        if (player != null)
        {
            player.ReturnToPool();
        }

        prefab.SetParent(this.transform);
        player = prefab.GetComponent<Player>();
        player.Init();
        player.InitData(AppManager.Instance.GetPlayerStats(id));
        player.InitHeroSkillValue();
        prefab.position = _position;
        player.InitState();
        player.Enable();
        position_player = _position;
    }

    /// <summary>
    /// Same edge-to-edge chaining as InitBackground, under the foreground group and with its own
    /// counters.
    /// </summary>
    private void InitFG(BGEnum.FGId id)
    {
        Transform prefab = PoolGlobalExtension.GetPool(BGEnum.GetPoolId(id), false);
        if (prefab == null)
        {
            throw new UnityException("Can not find FG!!!");
        }
        prefab.SetParent(transform_spawn_fg);
        prefab.gameObject.SetActive(true);

        var _bgbehaviour = prefab.GetComponent<BGBehaviour>();
        if (_bgbehaviour == null)
        {
            return;
        }

        var _size = _bgbehaviour.GetSize();

        local_position_fg.x += last_half_size_x_fg;
        last_half_size_x_fg = _size.x / 2;
        local_position_fg.x += last_half_size_x_fg;

        prefab.localPosition = local_position_fg;
        count_transform_fg_group++;

        transform_fg_group.Add(_bgbehaviour);
    }

    /// <summary>
    /// Appends a strip right of the previous one: local x advances by the previous half width, then
    /// by the new one. After a 20-wide piece centered at -5, a 30-wide piece is centered at -5 + 10
    /// + 15 = 20, its left edge at 5 touching the first piece's right edge.
    /// </summary>
    private void InitBackground(BGEnum.BGId id)
    {
        Transform prefab = PoolGlobalExtension.GetPool(BGEnum.GetPoolId(id), false);
        if (prefab == null)
        {
            throw new UnityException("Can not find BG!!!");
        }
        prefab.SetParent(transform_spawn_bg);
        prefab.gameObject.SetActive(true);

        // A pooled object without BGBehaviour stays active but is neither positioned nor counted.
        var _bgbehaviour = prefab.GetComponent<BGBehaviour>();
        if (_bgbehaviour == null)
        {
            return;
        }

        var _size = _bgbehaviour.GetSize();

        local_position_bg.x += last_half_size_x_bg;
        last_half_size_x_bg = _size.x / 2;
        local_position_bg.x += last_half_size_x_bg;

        prefab.localPosition = local_position_bg;
        count_transform_bg_group++;

        transform_bg_group.Add(_bgbehaviour);
    }

    private void ManagerEnemy()
    {
        if (is_fill_enemy)
        {
            return;
        }

        InitEnemies(transform_spawn_enemies.position, is_enabled_release_boss);

        if (is_enabled_release_boss)
        {
            SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Notice_Boss);
            MessageExtension.EnableWarningBoss();
            is_enabled_release_boss = false;
        }

        if (enemy != null)
        {
            is_fill_enemy = true;
        }

    }

    private void ManagerBackground()
    {
        if (count_transform_bg_group < 4)
        {
            InitBackground(BGEnum.BGId.BG_1);
        }

        if (count_transform_fg_group < 4)
        {
            InitFG(BGEnum.FGId.FG_1);
        }
    }

    /// <summary>
    /// Pieces with a PoolGlobalComponent go back to their pool, others are destroyed; an index at
    /// or past the count is ignored.
    /// </summary>
    private void RemoveBackground(int index)
    {
        if (index >= count_transform_bg_group)
        {
            return;
        }
        var _bg = transform_bg_group[index];
        var _pool = _bg.GetComponent<PoolGlobalComponent>();
        if (_pool != null)
        {
            _pool.ReturnPools();
        }
        else
        {
            Destroy(_bg.gameObject);
        }

        // Counter and list shrink together so the counter keeps matching the list.
        count_transform_bg_group--;
        transform_bg_group.RemoveAt(index);
    }

    /// <summary>
    /// Does nothing if no UIGame exists. Without animation, InitGame runs inside UIGame's
    /// transition; with animation, the coroutine below first adds a timed black mask and an ad
    /// event.
    /// </summary>
    public void RefreshGame(bool is_use_animation)
    {
        if (Singleton<UIGame>.InstanceAwake() == null)
        {
            return;
        }
        if (is_use_animation)
        {
            Timing.RunCoroutine(Enumerator_RefreshGame());
        }
        else
        {
            Singleton<UIGame>.Instance.DoTransition(InitGame);
        }

    }

    /// <summary>
    /// Sequence: after 0.2 s the tutorial is hidden and the mask shown, after 1.8 s the failure ad
    /// event is sent, and after one more step both are restored and the scene is rebuilt through
    /// the transition.
    /// </summary>
    IEnumerator<float> Enumerator_RefreshGame()
    {
        yield return Timing.WaitForSeconds(0.2f);
        Singleton<Tutorial>.Instance.gameObject.SetActive(false);

        mask.gameObject.SetActive(true);
        yield return Timing.WaitForSeconds(1.8f);

        if (BuildSetting.Instance.adChannel == AdChannelsType.OPPO)
        {
            ADInterface.Instance.SendADEvent(ADType.SceneVideoAD, ADSpot.Fail);
        }
        else
        {
            ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.Fail);//开始转场前显示广告
        }

        yield return Timing.WaitForSeconds(VariablesEnums.WaitForSeconds);

        mask.gameObject.SetActive(false);
        Singleton<Tutorial>.Instance.gameObject.SetActive(true);
        //关掉黑幕
        Singleton<UIGame>.Instance.DoTransition(InitGame);
        // 0.3 s after the transition starts, the start UI is prompted, the player idles and
        // scrolling stops; it stays stopped until SetStateMove(true) or the next InitGame.
        yield return Timing.WaitForSeconds(0.3f);
        FindObjectOfType<UITop>().JudgeStartGame(1, true);
        FindObjectOfType<Player>().SwitchState(Player.PlayerState.IDLE);
        SetStateMove(false);
        Debug.Log("22");
        SaveGame.Save();

    }

    private void RemoveFG(int index)
    {
        if (index >= count_transform_fg_group) return;

        var _bg = transform_fg_group[index];
        var _pool = _bg.GetComponent<PoolGlobalComponent>();
        if (_pool != null)
        {
            _pool.ReturnPools();
        }
        else
        {
            Destroy(_bg.gameObject);
        }

        count_transform_fg_group--;
        transform_fg_group.RemoveAt(index);
    }
    #endregion

    #region Getter
    public Player GetPlayer()
    {
        return player;
    }

    public void RunTime(float time, System.Action OnCompleted, System.Action<float> OnUpdate)
    {
        Timing.RunCoroutine(_RunTime(time, OnCompleted, OnUpdate));
    }

    /// <summary>
    /// Counts down in whole steps, each after a VariablesEnums.WaitForSeconds wait: 3 reports 3, 2,
    /// 1, 0 and completes; 2.5 reports 2.5, 1.5, 0.5, -0.5; zero or less reports once and completes
    /// at once.
    /// </summary>
    IEnumerator<float> _RunTime(float time, System.Action OnCompleted, System.Action<float> OnUpdate)
    {
        OnUpdate?.Invoke(time);
        while (time > 0)
        {
            yield return Timing.WaitForSeconds(VariablesEnums.WaitForSeconds);

            time--;
            OnUpdate?.Invoke(time);
        }
        OnCompleted?.Invoke();
    }

    /// <summary>
    /// Skips silently when the effect pool returns nothing.
    /// </summary>
    public void InitDamageNumber(Vector2 position, string value)
    {
        Transform prefab_fx = PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_hit_damage_number, false);

        if (prefab_fx == null) return;

        prefab_fx.GetComponent<VFXNumberDisplay>().Enable(position, value);
    }
    public void InitHpNumber(Vector2 position, string value)
    {
        Transform prefab_fx = PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_number_hp, false);

        if (prefab_fx == null) return;

        prefab_fx.GetComponent<VFXNumberDisplay>().Enable(position, value);
    }
    public void InitFx(PoolEnums.PoolFxId id, Vector3 position)
    {
        Transform prefab_fx = PoolFxExtension.GetPool(id, false);

        if (prefab_fx == null) return;

        prefab_fx.position = position;
        prefab_fx.gameObject.SetActive(true);
    }

    /// <summary>
    /// On arrival the effect goes back through its PoolComponent if it has one, otherwise through
    /// the fx pool under id, and then OnCompleted runs.
    /// </summary>
    public void InitFx(PoolEnums.PoolFxId id, Vector3 position, Vector3 target_position, System.Action OnCompleted)
    {
        Transform prefab_fx = PoolFxExtension.GetPool(id, false);

        if (prefab_fx == null) return;

        prefab_fx.position = position;
        prefab_fx.gameObject.SetActive(true);

        var script = prefab_fx.GetComponent<PoolComponent>();
        if (script == null)
        {
            Helper.Fx2DMoveTo(target_position, prefab_fx, () =>
            {
                PoolFxExtension.SetPool(id, prefab_fx);
                OnCompleted?.Invoke();
            });
        }
        else
        {
            Helper.Fx2DMoveTo(target_position, prefab_fx, () =>
            {
                script.ReturnPools();
                OnCompleted?.Invoke();
            });
        }
    }

    /// <summary>
    /// Splits value_coins into size pieces of _offset each plus one piece for the remainder, each
    /// crediting the coin UI on landing. With 100 and size 15: _offset = (100 - 10) / 15 = 6,
    /// fifteen pieces give 90 and one more gives 10. At or below size, size becomes the value and
    /// each piece credits 1; zero spawns nothing.
    /// </summary>
    public void InitFxCoin(int value_coins, Vector3 from_position, Vector3 target_position, int size = 15)
    {
        int _offset = (value_coins - value_coins % size) / size;

        if (value_coins <= size)
        {
            _offset = 1;
            size = value_coins;
        }

        Vector3 _pos = from_position;

        // Each piece starts within 1.5 units of the origin on both axes.
        for (int i = 0; i < size; i++)
        {
            _pos.x = from_position.x + UnityEngine.Random.Range(-1.5f, 1.5f);
            _pos.y = from_position.y + UnityEngine.Random.Range(-1.5f, 1.5f);

            InitFx(PoolEnums.PoolFxId.fx_gold, _pos, target_position, () =>
            {
                ActionExtension.PostActionEvent(ActionEnums.ActionID.AddCoinUI, _offset);
                SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Coin);
            });
        }

        // The size > 0 check avoids a modulo by zero when the value was zero.
        var _res = size > 0 ? value_coins % size : 0;

        if (_res > 0)
        {
            _pos.x = from_position.x + UnityEngine.Random.Range(-1.5f, 1.5f);
            _pos.y = from_position.y + UnityEngine.Random.Range(-1.5f, 1.5f);

            InitFx(PoolEnums.PoolFxId.fx_gold, _pos, target_position, () =>
            {
                ActionExtension.PostActionEvent(ActionEnums.ActionID.AddCoinUI, _res);
                SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Coin);
            });
        }
    }

    /// <summary>
    /// Same split as InitFxCoin for diamonds: 40 with size 15 gives fifteen pieces of 2 and one
    /// piece of 10.
    /// </summary>
    public void InitFxDiamond(int value_diamond, Vector3 from_position, Vector3 target_position, int size = 15)
    {
        int _offset = (value_diamond - value_diamond % size) / size;

        if (value_diamond <= size)
        {
            _offset = 1;
            size = value_diamond;
        }

        Vector3 _pos = from_position;

        for (int i = 0; i < size; i++)
        {
            _pos.x = from_position.x + UnityEngine.Random.Range(-1.5f, 1.5f);
            _pos.y = from_position.y + UnityEngine.Random.Range(-1.5f, 1.5f);

            InitFx(PoolEnums.PoolFxId.fx_diamond, _pos, target_position, () =>
            {
                ActionExtension.PostActionEvent(ActionEnums.ActionID.AddDiamondUI, _offset);
                SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Diamond);
            });
        }

        var _res = size > 0 ? value_diamond % size : 0;

        if (_res > 0)
        {
            _pos.x = from_position.x + UnityEngine.Random.Range(-1.5f, 1.5f);
            _pos.y = from_position.y + UnityEngine.Random.Range(-1.5f, 1.5f);

            InitFx(PoolEnums.PoolFxId.fx_diamond, _pos, target_position, () =>
            {
                ActionExtension.PostActionEvent(ActionEnums.ActionID.AddDiamondUI, _res);
                SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Diamond);
            });
        }
    }

    #endregion
}
