/*
 * Drives the game through the Session and EngineHost helpers of GameTest. Tests press named
 * buttons, tap, send keys, post action events and step frames, then assert on named UI objects, on
 * UserData and on the printed log. BattleTests runs on the default start. The other classes pass a
 * setup lambda, a prefs file path or both to GameTest's constructor, so the game starts with
 * chosen equipment, abilities, boosts, safe area or saved level. Frames, Until, Shown, Fill and
 * Post are shared helpers that the other classes call through BattleTests. Several tests read
 * Printed() and drop the result, so a later Printed() check is meant for output after that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Player.PlayerState;

/// <summary>Jobs 11–26 and 28 (all but the inventory's) and the rules under the fight, on the default start.</summary>
public class BattleTests : GameTest
{
    /// <summary>Runs frames for that long, calling each after every frame.</summary>
    internal static void Frames(float seconds, Action each)
    {
        // The frame count is rounded, so a span that is not a whole number of steps runs the
        // nearest count of frames. each runs after the step, so it sees that frame's state.
        for (int i = 0, n = Mathf.RoundToInt(seconds / Session.Step); i < n; i++) { EngineHost.Step(Session.Step); each(); }
    }

    /// <summary>Runs frames until done holds (at most max seconds); asserts that it came.</summary>
    internal static void Until(Func<bool> done, float max = 60)
    {
        // done is checked before each step, and the loop gives up after max / Step steps. The
        // final assert checks done again, so a condition that comes true on the last allowed step
        // still passes.
        for (int i = 0; !done() && i < max / Session.Step; i++) EngineHost.Step(Session.Step);
        Assert.True(done());
    }

    internal static bool Shown(string name) => Named(name) != null;

    /// <summary>
    /// If no object has that name, or it has no Image, this throws, and the test fails there.
    /// </summary>
    internal static float Fill(string name) => Named(name).GetComponent<Image>().fillAmount;

    /// <summary>
    /// A thin wrapper so that test classes can post an action with a single int parameter.
    /// </summary>
    internal static void Post(ActionEnums.ActionID id, int param) => id.PostActionEvent(param);

    [Fact]
    public void Counters_count_up_step_by_step_as_the_flying_pieces_land()
    {
        // The totals are stored up front, but the labels are expected to start at 0 and climb only
        // as the flying pieces arrive.
        UserData.Instance.Coin = 100;
        UserData.Instance.Diamond = 20;
        GameManager.Instance.InitFxCoin(100, new Vector3(0, 4), Named("Coins").transform.position);
        GameManager.Instance.InitFxDiamond(20, new Vector3(0, 4), Named("Diamonds").transform.position);
        var coins = new List<int>();
        var diamonds = new List<int>();
        // Both labels are sampled after every frame for 2 s, and each reading must parse as an
        // int.
        Frames(2, () => { coins.Add(int.Parse(Text("CoinValue"))); diamonds.Add(int.Parse(Text("DiamondValue"))); });

        foreach (var (shown, total) in new[] { (coins, 100), (diamonds, 20) })
        {
            Assert.Equal(0, shown[5]); // still in flight
            Assert.Equal(total, shown[^1]);
            // More than three distinct readings shows the label moved in steps rather than jumping
            // from 0 to the total. The message lists the readings seen.
            Assert.True(shown.Distinct().Count() > 3, string.Join(",", shown.Distinct()));
            // The readings may never go down from one frame to the next.
            for (int i = 1; i < shown.Count; i++) Assert.True(shown[i] >= shown[i - 1]);
        }
    }

    [Fact]
    public void Restore_refills_hp_only_when_the_video_was_watched()
    {
        Session.Press("Start");
        Player hero = Find<Player>();
        // A 150 hit is expected to leave the bar under half.
        hero.DoHit(150);
        Session.Wait(0.3f);
        Assert.True(Fill("HpFill") < 0.5f);
        Printed();

        // With no answer set for the video, pressing Restore only asks for one, and HP stays low.
        Session.Press("Restore");
        Session.Wait(0.3f);
        Assert.True(Fill("HpFill") < 0.5f);
        Assert.Contains("[sdk] rewarded video asked", Printed());

        // After this, the next video is answered as watched. The bar must then read 0.99 when
        // rounded to 3 places.
        ADInterface.AnswerVideoForTests(true);
        Session.Press("Restore");
        Session.Wait(0.3f);
        Assert.Equal(0.99f, Fill("HpFill"), 3);
        Assert.Contains("AD_Treatment", Printed());
    }

    [Fact]
    public void Fighting_capacity_label_follows_equipment_levels_and_hero_stats()
    {
        Assert.Equal("战斗力：107", Text("FightingCapacity"));
        // 107 + 3·100 = 407.
        Find<UIMid>().SetEquipment(TabInventoryId.Weapons, 3); // level term: +3·100
        Session.Wait(0.1f);
        Assert.Equal("战斗力：407", Text("FightingCapacity"));
        // 407 + 11·5 = 462.
        Find<Player>().AddData(TabInventoryId.Weapons, 3); // max_dmg 12 + 11: +11·5
        Session.Wait(0.1f);
        Assert.Equal("战斗力：462", Text("FightingCapacity"));
    }

    [Fact]
    public void Dialogs_open_and_close_hide_the_bottom_buttons_and_block_the_grid()
    {
        var diamonds = (RectTransform)Named("Diamonds").transform;
        Vector2 home = diamonds.anchoredPosition;
        // Pairs of button name and panel id. The CharInfo button opens DialogCharInforPanel.
        var dialogs = new[] { ("Shop", "Shop"), ("Gears", "Gears"), ("Skills", "Skills"), ("Boost", "Boost"), ("CharInfo", "CharInfor"), ("Setting", "Setting") };
        foreach (var (button, id) in dialogs)
        {
            // The same button both opens and closes its dialog. While a dialog is open, Start and
            // MoreGame are hidden and the Diamonds counter moves away from its home position.
            Assert.True(Session.Press(button), button);
            Assert.True(Shown("Dialog" + id + "Panel") && Dialog.IsEnabled, id);
            Assert.False(Shown("Start") || Shown("MoreGame"), id);
            Assert.NotEqual(home, diamonds.anchoredPosition);

            Assert.True(Session.Press(button), button);
            Assert.False(Shown("Dialog" + id + "Panel") || Dialog.IsEnabled, id);
            Assert.True(Shown("Start") && Shown("MoreGame"), id);
            // Closing must put the counter back on exactly its first anchored position.
            Assert.Equal(home, diamonds.anchoredPosition);
        }

        // The game waits long enough for one box to be crafted, and Craft puts a GiftBox on the
        // grid.
        Session.Wait(6); // a box is crafted
        Session.Press("Craft");
        Session.Wait(0.5f);
        Vector2 box = Find<GiftBox>().GetPosition();
        Session.Press("Shop");
        // A tap on the box while the shop is open must not take it. Once the shop is closed again,
        // the same tap empties weapon_box.
        Session.Tap(box.x, box.y);
        Session.Wait(0.5f);
        Assert.Single(UserData.Instance.weapon_box); // the tap was ignored
        Session.Press("Shop");
        Session.Tap(box.x, box.y);
        Session.Wait(0.5f);
        Assert.Empty(UserData.Instance.weapon_box);

        foreach (string counter in new[] { "Coins", "Diamonds" })
        {
            // Pressing either counter opens the shop. RefreshDialog is expected to close it again
            // before the next counter is pressed.
            Assert.True(Session.Press(counter));
            Assert.True(Shown("DialogShopPanel"), counter);
            DialogExtension.RefreshDialog();
        }
    }

    [Fact]
    public void Boost_icon_shows_while_the_boost_is_on()
    {
        Transform boosts = Named("Boosts").transform;
        // Counts only the active children under Boosts. The local function reads the variable
        // boosts, so after boosts is reassigned it counts the new HUD's icons.
        int Icons() => Enumerable.Range(0, boosts.childCount).Count(i => boosts.GetChild(i).gameObject.activeSelf);
        int id = (int)BoostEnum.BoostId.IncreaseDamage;

        // With no saved boost, posting the refresh shows no icon.
        Post(ActionEnums.ActionID.RefreshBoost, id);
        Assert.Equal(0, Icons());

        // A boost with time left shows one icon, and its sprite is named boost_ plus the id.
        UserData.Instance.boosts.Add(new BoostData { id = id, value = 0.5f, time_remain = 60 });
        Post(ActionEnums.ActionID.RefreshBoost, id);
        Assert.Equal(1, Icons());
        Assert.Equal("boost_" + id, boosts.GetChild(0).GetComponent<Image>().sprite.name);

        // The same boost with time_remain 0 hides the icon again.
        UserData.Instance.boosts[0] = new BoostData { id = id, value = 0.5f, time_remain = 0 };
        Post(ActionEnums.ActionID.RefreshBoost, id);
        Assert.Equal(0, Icons());

        // After a reload the old HUD has let go of the event: only the new one shows the icon.
        LoadingManagerExtension.ExecuteLoading(SceneEnum.SceneId.Scene_Dev);
        Session.Wait(0.2f);
        UserData.Instance.boosts[0] = new BoostData { id = id, value = 0.5f, time_remain = 60 };
        Post(ActionEnums.ActionID.RefreshBoost, id);
        // boosts still points at the old HUD here. That HUD must stay at no icons, while the new
        // HUD read after the reassignment shows one.
        Assert.Equal(0, Icons());
        boosts = Named("Boosts").transform;
        Assert.Equal(1, Icons());
    }

    [Fact]
    public void Gear_and_ability_events_apply_the_saved_values()
    {
        UserData data = UserData.Instance;
        data.gears[(int)GearEnum.GearId.DecreaseCraftCoolDown] = 0.5f;
        data.gears[(int)GearEnum.GearId.IncreaseSlotWeapon] = 2;
        data.gears[(int)GearEnum.GearId.RaiseSlotCraft] = 3;
        // The gear values are saved first and applied only when each gear's refresh event is
        // posted.
        foreach (GearEnum.GearId gear in new[] { GearEnum.GearId.DecreaseCraftCoolDown, GearEnum.GearId.IncreaseSlotWeapon, GearEnum.GearId.RaiseSlotCraft })
            Post(ActionEnums.ActionID.RefreshGear, (int)gear);

        // These capacities already include the saved slot gears.
        Assert.Equal("0/6", Text("WeaponSpace"));
        Assert.Equal("0/8", Text("CraftCount"));
        Assert.Equal(3f, Contains.time_craft_reduced);
        Session.Wait(3.1f); // 6 s less half: one box in 3 s, where 5.4 s were left
        Assert.Equal("1/8", Text("CraftCount"));

        Player hero = Find<Player>();
        // The saved ability only counts after its event: max_dmg is 12 before the post and 24
        // after it.
        data.abilities[(int)AbilityEnum.AbilityId.IncreaseDamage] = 1;
        Assert.Equal(12, hero.GetStateWithAbility().max_dmg);
        Post(ActionEnums.ActionID.RefreshAbility, (int)AbilityEnum.AbilityId.IncreaseDamage);
        Assert.Equal(24, hero.GetStateWithAbility().max_dmg);
    }

    [Fact]
    public void Sound_each_id_plays_its_clip_and_the_music_starts_with_the_game()
    {
        // The music line is logged from the game's start, before any test step.
        Assert.Contains("[audio] music_Background", Printed());
        foreach (AudioEnums.SoundId id in Enum.GetValues(typeof(AudioEnums.SoundId)))
        {
            if (id == AudioEnums.SoundId.None) continue;
            id.PlayAudioSound();
            // An enum value's ToString is its member name, so each clip is logged as sound_
            // followed by that name.
            Assert.Contains("[audio] sound_" + id, Printed());
        }
    }

    [Fact]
    public void Escape_toggles_the_exit_panel_and_more_games_follows_the_build_setting()
    {
        Assert.False(Shown("ExitPanel"));
        Session.Key("Escape");
        Assert.True(Shown("ExitPanel"));
        Session.Key("Escape");
        Assert.False(Shown("ExitPanel"));

        // Earlier output is dropped, so the Contains check below sees only what the MoreGame press
        // prints.
        Printed();
        Assert.True(Session.Press("MoreGame"));
        Assert.Contains("[sdk] more games page asked", Printed());
        try
        {
            // The scene is reloaded so the bottom bar is built again under the changed setting.
            // The finally puts the setting back even if an assert fails.
            BuildSetting.Instance.showMoreGame = false;
            LoadingManagerExtension.ExecuteLoading(SceneEnum.SceneId.Scene_Dev);
            Session.Wait(0.5f);
            Assert.NotNull(Find<UIBottom>());
            Assert.False(Shown("MoreGame"));
        }
        finally { BuildSetting.Instance.showMoreGame = true; }
    }

    [Fact]
    public void Pools_are_filled_by_their_registers_and_give_return_expand_and_forget()
    {
        // Three smoke effects are taken out, and each must come back active.
        var smoke = Enumerable.Range(0, 3).Select(_ => PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_smoke)).ToList();
        Assert.All(smoke, fx => Assert.True(fx != null && fx.gameObject.activeSelf));
        Assert.Null(PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_smoke)); // three made, no expanding
        // A returned effect is turned off, and the next GetPool call with false hands back that
        // same instance.
        PoolFxExtension.SetPool(PoolEnums.PoolFxId.fx_smoke, smoke[1]);
        Assert.False(smoke[1].gameObject.activeSelf);
        Assert.Same(smoke[1], PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_smoke, false));
        // The key is removed while an effect sits in the pool. The pool then gives nothing, and
        // after a frame the pooled effect is destroyed.
        PoolFxExtension.SetPool(PoolEnums.PoolFxId.fx_smoke, smoke[1]);
        PoolFxExtension.RemovePoolKeyExtension(PoolEnums.PoolFxId.fx_smoke);
        Assert.Null(PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_smoke));
        Session.Wait(0.1f);
        // This uses == rather than Assert.Null, because a destroyed Unity object is still a live
        // reference that only equals null through Unity's == operator.
        Assert.True(smoke[1] == null); // destroyed

        var gold = Enumerable.Range(0, 4).Select(_ => PoolFxExtension.GetPool(PoolEnums.PoolFxId.fx_gold)).ToList();
        Assert.Equal(4, gold.Where(fx => fx != null).Distinct().Count()); // the fourth by expanding

        // Two takes from the global pool must give two different icons.
        Transform icon = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.Boost_Icon);
        Transform more = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.Boost_Icon);
        Assert.True(icon != null && more != null && icon != more);
        // A returned icon is the next one handed out.
        PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.Boost_Icon, icon);
        Assert.Same(icon, PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.Boost_Icon));
        PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.Boost_Icon, icon);
        // With false, removing the key leaves the pooled icon alive. The next take builds a fresh
        // one instead of reusing it.
        PoolGlobalExtension.RemovePoolKeyExtension(PoolEnums.PoolGlobalId.Boost_Icon, false);
        Transform fresh = PoolGlobalExtension.GetPool(PoolEnums.PoolGlobalId.Boost_Icon);
        Assert.True(fresh != null && fresh != icon && icon != null); // forgotten, not destroyed
    }

    [Fact]
    public void Public_calls_loading_overloads_run_time_keys_and_singletons()
    {
        var calls = new List<string>();
        Action start = () => calls.Add("start"), end = () => calls.Add("end");
        // Runs one loading call and checks its callbacks and the scene swap. start must be called
        // (if given) before the call returns, and end not yet. After 0.2 s, Scene-Dev is active, a
        // new GameManager has replaced the old one, and end has run if given.
        void Load(Func<LoadingManager> call, bool has_start, bool has_end)
        {
            GameManager before = GameManager.Instance;
            calls.Clear();
            Assert.NotNull(call());
            Assert.Equal(has_start, calls.Contains("start"));
            Assert.DoesNotContain("end", calls);
            Session.Wait(0.2f);
            Assert.Equal("Scene-Dev", SceneManager.GetActiveScene().name);
            Assert.True(GameManager.Instance != null && GameManager.Instance != before);
            Assert.Equal(has_end, calls.Contains("end"));
        }
        // Each row is one ExecuteLoading overload, taking a scene id or a scene name, with or
        // without start and end callbacks.
        Load(() => LoadingManagerExtension.ExecuteLoading(SceneEnum.SceneId.Scene_Dev), false, false);
        Load(() => LoadingManagerExtension.ExecuteLoading(SceneEnum.SceneId.Scene_Dev, end), false, true);
        Load(() => LoadingManagerExtension.ExecuteLoading("Scene-Dev"), false, false);
        Load(() => LoadingManagerExtension.ExecuteLoading("Scene-Dev", start), true, false);
        Load(() => LoadingManagerExtension.ExecuteLoading("Scene-Dev", start, end), true, true);
        Load(() =>
        {
            // The message overload puts its text on the loading label straight away.
            LoadingManager loading = LoadingManagerExtension.ExecuteLoading("Scene-Dev", "载入中");
            Assert.Equal("载入中", Text("LoadingMessage"));
            return loading;
        }, false, false);
        Assert.False(Shown("LoadingPanel"));

        var values = new List<float>();
        bool done = false;
        // RunTime is expected to report 2.5, 1.5, 0.5 and -0.5: the remaining time at each whole
        // second from 0 to 3 s. done comes after 2.9 s and by 3.1 s.
        GameManager.Instance.RunTime(2.5f, () => done = true, values.Add);
        Session.Wait(2.9f);
        Assert.False(done);
        Session.Wait(0.2f);
        Assert.True(done);
        Assert.Equal(new[] { 2.5f, 1.5f, 0.5f, -0.5f }, values);

        // Keys are the ids written with a hyphen.
        Assert.Equal("Scene-Init", SceneEnum.GetKey(SceneEnum.SceneId.Scene_Init));
        Assert.Equal("Scene-Dev", SceneEnum.GetKey(SceneEnum.SceneId.Scene_Dev));
        Assert.Equal("Player", TagEnum.GetKey(TagEnum.TagId.Player));

        // No PlatformSetting object is shown before Instance is first read. That first read gives
        // one named (Singleton)PlatformSetting, and later reads return the same object.
        Assert.False(Shown("(Singleton)PlatformSetting"));
        PlatformSetting platform = PlatformSetting.Instance;
        Assert.Equal("(Singleton)PlatformSetting", platform.name);
        Assert.Same(platform, PlatformSetting.Instance);
    }

    [Fact]
    public void Rule_a_killed_enemy_is_pooled_once_so_the_next_one_is_never_left_in_its_pool()
    {
        Session.Press("Start");
        // Sixty kill-and-respawn rounds, each followed by a check of all ten enemy pools.
        for (int i = 0; i < 60; i++)
        {
            GameManager.Instance.RemoveEnemy();
            // A zero wait steps one frame, so the replacement enemy exists before it is found.
            Session.Wait(0); // the next frame takes a new enemy
            Transform enemy = Find<Enemy>().transform;
            for (int id = 0; id < 10; id++)
            {
                // Each pool's next enemy is taken out with false, checked against the live enemy
                // and put back, so the pools end the round as they started.
                Transform pooled = PoolGlobalExtension.GetPool(EnemiesEnum.GetPoolId(id), false);
                Assert.NotSame(enemy, pooled);
                PoolGlobalExtension.SetPool(EnemiesEnum.GetPoolId(id), pooled);
            }
        }
    }

    [Fact]
    public void Rule_real_damage_less_defence_never_negative_and_critical_roll()
    {
        AppManager app = AppManager.Instance;
        Assert.Equal(7, app.GetRealDamage(10, 5)); // 10 - (int)(5 × 0.7)
        Assert.Equal(10, app.GetRealDamage(10, 0));
        // 10 - (int)(20·0.7) = -4, which is raised to 0.
        Assert.Equal(0, app.GetRealDamage(10, 20));
        Assert.Equal(10, app.GetDamageWithCritical(10, 0, 0.5f));
        // The second argument at 0 leaves 10 unchanged. At 1 it gives 10 + 10·0.5 = 15.
        Assert.Equal(15, app.GetDamageWithCritical(10, 1, 0.5f));
    }

    [Fact]
    public void Rule_a_boss_grows_a_copy_of_its_row_by_the_boss_growth()
    {
        EnemyData row = AppManager.Instance.GetDataEnemy(0);
        int hp = row.hp;
        Enemy enemy = new GameObject("Enemy").AddComponent<Enemy>();
        enemy.Init(row, true);
        // As a boss, a hit of the row's full hp does not empty it.
        enemy.DoHit(hp);
        Assert.False(enemy.IsEmptyHP()); // 24 hp × 1.2
        // The row's hp is unchanged, so the boss grew a copy. The same row as a plain enemy then
        // dies from that hit.
        Assert.Equal(hp, row.hp);
        enemy.Init(row, false);
        enemy.DoHit(hp);
        Assert.True(enemy.IsEmptyHP());
    }

    [Fact]
    public void Rule_coin_split_into_pieces_that_add_up_to_the_value()
    {
        var added = new List<int>();
        // Records each value that reaches the coin counter, so the pieces' shares can be summed
        // and counted.
        ActionEnums.ActionID.AddCoinUI.RegisterActionEvent(value => added.Add((int)value));
        UserData.Instance.Coin = 200;
        // Counts the fx_gold effects in the scene, including those still in flight.
        int Flying() => UnityEngine.Object.FindObjectsOfType<PoolFxComponent>().Count(fx => fx.name.StartsWith("fx_gold"));

        // 100 by 15: 15 pieces of 6 and one of the 10 left; 5: one piece a coin; 0: none.
        foreach (var (value, pieces, each) in new[] { (100, 16, 6), (5, 5, 1), (0, 0, 0) })
        {
            added.Clear();
            // The last argument, 15, is the piece limit passed to the split.
            GameManager.Instance.InitFxCoin(value, Vector3.zero, Named("Coins").transform.position, 15);
            Assert.Equal(pieces, Flying());
            Session.Wait(1);
            Assert.Equal(0, Flying());
            Assert.Equal(pieces, added.Count);
            Assert.Equal(value, added.Sum());
            // For 100, 15 of the 16 pieces carry 6, and 15·6 + 10 = 100. For 5, all five carry 1.
            // For 0 there are none.
            Assert.Equal(Math.Min(pieces, 15), added.Count(v => v == each));
        }
    }

    [Fact]
    public void Rule_gift_button_from_level_two_and_three_levels_after_a_claim()
    {
        void AtLevel(int level, bool shown)
        {
            UserData.Instance.level_process = level;
            // The button is shown or hidden for the level set just above.
            UIGame.Instance.DisplayStartOrHideGiftButton(true);
            Assert.True(shown == Shown("Gift"), "level " + level);
        }
        AtLevel(1, false);
        AtLevel(2, true);
        PlayerPrefs.SetInt("WelfareLevel", 5); // claimed at level 5
        AtLevel(5, false);
        AtLevel(7, false);
        // 5 + 3 = 8, so the button returns three levels after the claim.
        AtLevel(8, true);
        AtLevel(9, true); // the claim is forgotten once shown
    }
}

/// <summary>A shield to block, a critical rate to see criticals and every kill dropping coins.</summary>
public class FightTests : GameTest
{
    /// <summary>
    /// The lambda edits the start data that the game begins with: a worn shield, a crit-rate
    /// ability and a gold-drop boost lasting 999 s.
    /// </summary>
    public FightTests() : base(data =>
    {
        data.shield_equipment_char_level = 1;
        data.abilities[(int)AbilityEnum.AbilityId.IncreaseCritRate] = 0.4f;
        data.boosts.Add(new BoostData { id = (int)BoostEnum.BoostId.IncreaseRateDropGold, value = 1, time_remain = 999 });
    }) { }

    [Fact]
    public void Fight_walk_scroll_meet_hit_miss_block_critical_leech_kill_and_coins()
    {
        Player hero = Find<Player>();
        Transform tile = Find<BGBehaviour>().transform;
        Enemy enemy = Find<Enemy>();
        float tile_x = tile.position.x, enemy_x = enemy.GetPosition().x;
        // Before Start, the hero stays idle and the background tile does not move.
        Session.Wait(1);
        Assert.Equal(IDLE, hero.GetState());
        Assert.Equal(tile_x, tile.position.x);

        Session.Press("Start");
        Assert.Equal(WALK, hero.GetState());
        // After Start, the tile and the enemy both move left as the hero walks.
        Session.Wait(0.5f);
        Assert.True(tile.position.x < tile_x);
        Assert.True(enemy.GetPosition().x < enemy_x);

        var numbers = new HashSet<string>();
        bool fought = false, leech = false, coins_flew = false;
        Printed();
        // For 45 s, every floating number text is collected, and the attack state, the life-leech
        // effect and the flying gold are each latched once seen.
        BattleTests.Frames(45, () =>
        {
            foreach (var number in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>()) numbers.Add(number.text);
            fought |= hero.GetState() == ATTACK;
            leech |= BattleTests.Shown("fx_recover_hp(Clone)");
            coins_flew |= BattleTests.Shown("fx_gold(Clone)");
        });
        Assert.True(fought);
        // The texts matched are the dodge and block words and the critical prefix.
        Assert.Contains("躲避", numbers);
        Assert.Contains("格挡", numbers);
        Assert.Contains(numbers, n => n.StartsWith("暴击"));
        Assert.Contains(numbers, n => int.TryParse(n, out int damage) && damage > 0);
        Assert.True(leech);

        // Each death sound in the log counts as one kill, and splitting on it gives one more piece
        // than there are matches.
        int kills = Printed().Split("[audio] sound_Fx_Dead").Length - 1;
        Assert.InRange(kills, 2, 9);
        // Each kill adds a tenth to the bar. The upper bound of 9 keeps the expected fill under 1,
        // for example 4 kills gives 0.4.
        Assert.Equal(kills / 10f, BattleTests.Fill("LevelProgress"), 3);
        Assert.True(coins_flew);
        Assert.True(UserData.Instance.Coin > 0);
        Session.Wait(1);
        // One second lets the flying coins land, so the label matches the saved coin.
        Assert.Equal(UserData.Instance.Coin.ToString(), Text("CoinValue"));
    }
}

/// <summary>Jobs 12 and 15: at a high level the enemies are strong and the gift is offered.</summary>
public class HighLevelTests : GameTest
{
    static readonly string path = Path.Combine(Path.GetTempPath(), "high-level-tests-prefs.json");

    /// <summary>
    /// The argument is evaluated before GameTest's constructor runs, so the prefs file already
    /// holds a level 30 save when the game starts from that path.
    /// </summary>
    public HighLevelTests() : base(null, SavedAtLevel30()) { }

    /// <summary>A game saved at level 30: AppManager's own Awake loads that level's enemy growth.</summary>
    static string SavedAtLevel30()
    {
        EngineHost.PlayerPrefsPath = path;
        // Each test instance rewrites the same temp file with a fresh UserData at level 30.
        PlayerPrefs.SetString(SaveGame.KEY_USER_DATA, JsonUtility.ToJson(new UserData { level_process = 30 }));
        PlayerPrefs.Save();
        return path;
    }

    [Fact]
    public void Death_refreshes_the_game_behind_the_mask_and_waits_for_start()
    {
        Session.Press("Start");
        // At level 30 the enemies are expected to kill the hero within 90 s.
        BattleTests.Until(() => Find<Player>().GetState() == DIE, 90);
        Printed();
        Session.Wait(1.3f); // the die clip, then the mask
        Assert.True(BattleTests.Shown("Mask"));
        Session.Wait(1.8f);
        Assert.Contains("[sdk] interstitial asked", Printed());
        float dark = 0;
        // The Transition image's alpha must peak above 0.9 within 1.5 s, meaning the screen went
        // dark while the game was refreshed.
        BattleTests.Frames(1.5f, () => dark = Math.Max(dark, Named("Transition").GetComponent<Image>().color.a));
        Assert.True(dark > 0.9f);
        Assert.False(BattleTests.Shown("Mask"));
        Assert.True(BattleTests.Shown("Start"));
        Assert.Equal(IDLE, Find<Player>().GetState());
        Vector2 enemy = Find<Enemy>().GetPosition();
        // After the refresh, the game waits for Start: for 2 s the hero stays idle and the enemy
        // does not move.
        Session.Wait(2);
        Assert.Equal(IDLE, Find<Player>().GetState());
        Assert.Equal(enemy, Find<Enemy>().GetPosition());
    }

    [Fact]
    public void Gift_shows_its_coins_and_its_video_grants_them_only_when_watched()
    {
        Assert.True(Session.Press("Gift"));
        Assert.Equal("X45000", Text("GiftCoins"));
        // Without an answer for the video, the gift grants nothing.
        Session.Press("GetGift");
        Session.Wait(1);
        Assert.Equal(0, UserData.Instance.Coin + UserData.Instance.Diamond);

        ADInterface.AnswerVideoForTests(true);
        Session.Press("GetGift");
        Session.Wait(1.5f);
        Assert.Equal(45000, UserData.Instance.Coin);
        Assert.Equal(20, UserData.Instance.Diamond);
        // Once granted, the button and its popup are gone, and both labels show the new totals.
        Assert.False(BattleTests.Shown("Gift") || BattleTests.Shown("WelfareGiftPopup"));
        Assert.Equal("45000", Text("CoinValue"));
        Assert.Equal("20", Text("DiamondValue"));
    }
}

/// <summary>A hero that kills fast fills the bar.</summary>
public class BossTests : GameTest
{
    /// <summary>
    /// A high weapon level and a raised attack speed let the hero fill the progress bar fast.
    /// </summary>
    public BossTests() : base(data =>
    {
        data.weapon_equipment_char_level = 30;
        data.abilities[(int)AbilityEnum.AbilityId.IncreaseAttackSpeed] = 2;
    }) { }

    [Fact]
    public void Boss_notice_at_a_full_bar_then_the_boss_and_its_death_raises_the_level()
    {
        Session.Press("Start");
        // The Boss button is expected to appear once the bar is full, within 90 s.
        BattleTests.Until(() => BattleTests.Shown("Boss"), 90);
        Session.Wait(0.3f);
        Assert.Equal(1f, BattleTests.Fill("LevelProgress"), 3);
        Assert.True(BattleTests.Shown("TutorialPointer"));
        Assert.Equal(Named("Boss").transform.position, Named("TutorialPointer").transform.position);

        Printed();
        Assert.True(Session.Press("Boss"));
        Assert.False(BattleTests.Shown("Boss"));
        // Pressing Boss hides its button. A boss enemy then arrives with a warning and its notice
        // sound.
        BattleTests.Until(() => Find<Enemy>() != null && Find<Enemy>().IsBoss(), 20);
        Assert.True(BattleTests.Shown("WarningBoss"));
        Assert.Contains("[audio] sound_Fx_Notice_Boss", Printed());

        Player hero = Find<Player>();
        // HP is lowered first, so that the refill after the level up can be seen.
        hero.DoHit(100);
        Session.Wait(0.2f);
        Assert.True(BattleTests.Fill("HpFill") < 0.8f);
        BattleTests.Until(() => UserData.Instance.level_process == 2, 20);
        Assert.Equal("第2关", Text("Level"));
        // The new level must already be in the saved JSON under the user data key.
        Assert.Contains("\"level_process\":2", PlayerPrefs.GetString(SaveGame.KEY_USER_DATA));
        Assert.Equal(0.1f, AppManager.Instance.GetEnemyValueLevelUp().dmg);
        Session.Wait(0.4f);
        Assert.Equal(0.99f, BattleTests.Fill("HpFill"), 3);
    }
}

/// <summary>The fighting capacity formula on known stats: every slot worn, attack speed raised.</summary>
public class FightingCapacityFormulaTests : GameTest
{
    public FightingCapacityFormulaTests() : base(data =>
    {
        data.weapon_equipment_char_level = 2;
        data.armor_equipment_char_level = 2;
        data.shield_equipment_char_level = 1;
        data.trinket_equipment_char_level = 1;
        data.abilities[(int)AbilityEnum.AbilityId.IncreaseAttackSpeed] = 0.5f;
    }) { }

    [Fact]
    public void Rule_fighting_capacity_sums_its_terms_and_caps()
    {
        // max_dmg 12+8+3 = 23, def 2+3+2 = 7, block .05+.03, leech .05, crit .1, crit dmg .5, spd 1.5, hp 240 / armor 2, levels 6
        double value = 23 * 5 + 7 * 5 + Math.Pow(0.08 * 0.08 * 100, 2) + Math.Pow(0.05 * 50, 2) + Math.Pow(0.1 * 50, 2)
            + Math.Pow(0.5 * 5, 2) + Math.Pow(0.5 * 10, 2) + 240 / 2 + 6 * 100;
        // The terms add up to 115 + 35 + 0.4096 + 6.25 + 25 + 6.25 + 25 + 120 + 600 = 932.9096,
        // and the cast truncates this to 932.
        Assert.Equal("战斗力：" + (int)value, Text("FightingCapacity"));

        // A very large crit damage must push the label to its cap of 999999.
        UserData.Instance.abilities[(int)AbilityEnum.AbilityId.IncreaseCritDamage] = 1000;
        BattleTests.Post(ActionEnums.ActionID.RefreshAbility, (int)AbilityEnum.AbilityId.IncreaseCritDamage);
        Session.Wait(0.1f);
        Assert.Equal("战斗力：999999", Text("FightingCapacity"));
    }
}

/// <summary>A screen with a notch top and bottom.</summary>
public class SafeZoneTests : GameTest
{
    /// <summary>
    /// The safe area runs from y 96 to 96 + 1728 = 1824.
    /// </summary>
    public SafeZoneTests() : base(_ => Screen.safeArea = new Rect(0, 96, 1080, 1728)) { }

    [Fact]
    public void Safe_zone_anchors_follow_the_screen_safe_area()
    {
        var zone = (RectTransform)Named("SafeZone").transform;
        Assert.Equal(0f, zone.anchorMin.x, 4);
        // 0.05 and 0.95 equal 96/1920 and 1824/1920, so these expectations hold for a
        // 1920-pixel-high screen.
        Assert.Equal(0.05f, zone.anchorMin.y, 4);
        Assert.Equal(1f, zone.anchorMax.x, 4);
        Assert.Equal(0.95f, zone.anchorMax.y, 4);
    }
}

/// <summary>Jobs 21 and 22: a game saved to a file and started again from it.</summary>
public class SavedGameTests : GameTest
{
    static readonly string path = Path.Combine(Path.GetTempPath(), "battle-tests-prefs.json");

    public SavedGameTests() : base(null, Fresh()) { }

    static string Fresh()
    {
        // File.Delete does not throw for a missing file, so each test starts from no save at all.
        File.Delete(path);
        return path;
    }

    static void StartAgain()
    {
        // Resets the engine and starts a new session on the same prefs file. The 2.5 s wait gives
        // the scene time to load.
        EngineHost.Reset();
        Session.Start(path);
        Session.Wait(2.5f);
    }

    [Fact]
    public void Tutorial_points_at_start_a_tap_completes_it_and_it_stays_done()
    {
        Assert.True(BattleTests.Shown("TutorialPointer"));
        Assert.Equal(Named("Start").transform.position, Named("TutorialPointer").transform.position);
        // One tap anywhere completes the tutorial, and it must stay completed after a restart.
        Session.Tap(0, -5);
        Assert.False(BattleTests.Shown("TutorialPointer"));
        Assert.True(TutorialManagerExtension.IsTutorialCompleted(TutorialEnums.TutorialId.HowToPlayGame));

        StartAgain();
        Assert.False(BattleTests.Shown("TutorialPointer"));
    }

    [Fact]
    public void Save_and_load_keep_coins_level_boxes_items_and_equipment()
    {
        UserData data = UserData.Instance;
        data.Coin = 321;
        data.level_process = 3;
        data.SetBox(2, TabInventoryId.Armor);
        data.SetEquipment(4, TabInventoryId.Weapons);
        data.shield_equipment_char_level = 5;
        // Quitting is expected to write the save to the prefs file.
        EngineHost.Quit();

        // Coin is zeroed after the quit, so the 321 below can only come back from the file.
        data.Coin = 0;
        StartAgain();
        Assert.Equal(321, data.Coin);
        Assert.Equal(3, data.level_process);
        Assert.Equal(new[] { 2 }, data.armor_box);
        Assert.Equal(new[] { 4 }, data.weapon_items);
        Assert.Equal(5, data.shield_equipment_char_level);
        Assert.Equal("321", Text("CoinValue"));
        Assert.Equal("第3关", Text("Level"));
        Assert.Equal("Lv 5", Text("SlotShieldLevel"));
        // The first item is the weapon of level 4 set above.
        Assert.Equal(4, Item(0).GetLevel());
    }
}
