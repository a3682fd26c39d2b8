/*
 * The hero's stats are rebuilt on every query from a private copy of its base stats, the four worn
 * equipment levels, the saved ability values and the active boosts, so a change to any of these
 * counts from the next query on. Init, InitHeroSkillValue and InitData feed these inputs; InitData
 * also refills HP from them, so levels and abilities set after it leave the current HP as it is.
 * SwitchState does nothing until InitState builds the states. While walking, Update picks an enemy
 * within reach, stops GameManager's movement and starts the attack; DoHit lowers HP and switches
 * to DIE once it reaches 0.
 */
using UnityEngine;

/// <summary>
/// The hero: base stats, worn equipment levels, ability values and boosts make its stats; a
/// state machine (idle, walk, attack, die) drives its AnimationHelper.
/// </summary>
public class Player : MonoBehaviour
{
    public enum PlayerState
    {
        IDLE,
        WALK,
        ATTACK,
        DIE
    }

    #region Editor
    public Hp_bar Hp_bar = default;

    [SerializeField] private AnimationHelper animation_helper = default;
    /// <summary>
    /// Plays the looping step sound; its clip is set in the scene.
    /// </summary>
    [SerializeField] private AudioSource audio_source_move = default;
    /// <summary>
    /// While walking, an enemy whose x is at most this far right of the hero's is engaged.
    /// </summary>
    [SerializeField] private float reach = 2.5f;
    #endregion

    #region Private Var
    private const string key_idle = "idle";
    private const string key_walk = "walk";
    private const string key_attack = "attack";
    private const string key_die = "die";

    private PlayerStats player_stats = new PlayerStats();
    private PlayerAbilityAddition ability_addition = new PlayerAbilityAddition();
    private float hp = 0;

    private int weapon_level = 0;
    private int armor_level = 0;
    private int shield_level = 0;
    private int trinket_level = 0;

    private global::PlayerState[] states = default;
    private global::PlayerState state_current = default;
    private PlayerState state_id = PlayerState.IDLE;

    private Enemy target_enemy = default;
    #endregion

    #region Unity
    private void Update()
    {
        // Only a walking hero looks for a target, so an attack in progress keeps its enemy.
        if (state_id != PlayerState.WALK) return;

        // FindObjectOfType returns some active Enemy, not necessarily the nearest one.
        var enemy = FindObjectOfType<Enemy>();
        if (enemy == null || enemy.IsEmptyHP()) return;
        // The gap is enemy x minus hero x: with reach 2.5, an enemy at x 10 and a hero at 8 give 2
        // and are engaged; an enemy behind the hero gives a negative gap and is engaged too.
        if (enemy.GetPosition().x - transform.position.x > reach) return;

        if (GameManager.Instance != null)
        {
            // Movement stops before the attack state starts.
            GameManager.Instance.SetStateMove(false);
        }
        target_enemy = enemy;
        SwitchState(PlayerState.ATTACK);
    }
    #endregion

    #region Init
    /// <summary>
    /// Clears the target and reads the worn equipment levels from the saved game.
    /// </summary>
    public void Init()
    {
        target_enemy = null;
        weapon_level = UserData.Instance.weapon_equipment_char_level;
        armor_level = UserData.Instance.armor_equipment_char_level;
        shield_level = UserData.Instance.shield_equipment_char_level;
        trinket_level = UserData.Instance.trinket_equipment_char_level;
    }

    /// <summary>
    /// Keeps a copy of the base stats and refills HP.
    /// </summary>
    public void InitData(PlayerStats stats)
    {
        // CloneValue fills a new object, so player_stats is never the caller's instance.
        player_stats = new PlayerStats();
        player_stats.CloneValue(stats);
        // ResetHp reads GetStateWithAbility, so levels and abilities set before this call count in
        // the refilled HP.
        ResetHp();
        if (Hp_bar != null) Hp_bar.DoFill(1f, true);
    }

    public void InitHeroSkillValue()
    {
        // A fresh object: an ability with no case below keeps 0.
        ability_addition = new PlayerAbilityAddition();
        foreach (AbilityEnum.AbilityId id in System.Enum.GetValues(typeof(AbilityEnum.AbilityId)))
        {
            RefreshHeroSkillValue((int)id);
        }
    }

    /// <summary>
    /// Re-reads one saved ability value.
    /// </summary>
    public void RefreshHeroSkillValue(int ability_id)
    {
        // An id with no case below leaves ability_addition unchanged.
        float value = UserData.Instance.GetValueAbility(ability_id);
        switch ((AbilityEnum.AbilityId)ability_id)
        {
            case AbilityEnum.AbilityId.IncreaseLeechLife: ability_addition.value_leech_life = value; break;
            case AbilityEnum.AbilityId.IncreaseDamage: ability_addition.value_dmg = value; break;
            case AbilityEnum.AbilityId.IncreaseDef: ability_addition.value_def = value; break;
            case AbilityEnum.AbilityId.IncreaseCritRate: ability_addition.value_critical_rate = value; break;
            case AbilityEnum.AbilityId.IncreaseCritDamage: ability_addition.value_critical_dmg = value; break;
            case AbilityEnum.AbilityId.IncreaseCoinEarn: ability_addition.value_earn_coin = value; break;
            case AbilityEnum.AbilityId.IncreaseAttackSpeed: ability_addition.value_attack_speed = value; break;
        }
    }

    /// <summary>
    /// Makes the four states (the current one is ended first) and switches to IDLE.
    /// </summary>
    public void InitState()
    {
        // The old state ends before the array holding it is replaced.
        state_current?.End();
        state_current = null;

        // SwitchState indexes this array by (int)PlayerState, so this order must match the enum:
        // IDLE 0, WALK 1, ATTACK 2, DIE 3.
        states = new global::PlayerState[] { new PlayerIdle(), new PlayerMove(), new PlayerAttack(), new PlayerDie() };
        foreach (var state in states)
        {
            state.SetParam(this);
        }
        SwitchState(PlayerState.IDLE);
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void ReturnToPool()
    {
        StopMoveSound();
        PoolGlobalExtension.SetPool(PoolEnums.PoolGlobalId.Player, transform);
    }
    #endregion

    #region State
    public void SwitchState(PlayerState state)
    {
        // Before InitState, a switch is ignored and state_id keeps its old value.
        if (states == null) return;

        // End runs before Start; switching to the current state ends and restarts it.
        state_current?.End();
        state_id = state;
        state_current = states[(int)state];
        state_current.Start();
    }

    public PlayerState GetState()
    {
        return state_id;
    }
    #endregion

    #region Stats
    /// <summary>
    /// That tab's worn equipment is now of that level; 0 = none.
    /// </summary>
    public void AddData(TabInventoryId tab, int level)
    {
        // Any other tab value changes nothing.
        switch (tab)
        {
            case TabInventoryId.Weapons: weapon_level = level; break;
            case TabInventoryId.Armor: armor_level = level; break;
            case TabInventoryId.Shield: shield_level = level; break;
            case TabInventoryId.Trinket: trinket_level = level; break;
        }
    }

    /// <summary>
    /// Base stats + worn equipment + ability values + the boosts that are on.
    /// </summary>
    public PlayerStats GetStateWithAbility()
    {
        // Built fresh on each call, so repeated calls never compound the rates into player_stats.
        var stats = new PlayerStats();
        stats.CloneValue(player_stats);

        // Level 0 means nothing worn, so no row is looked up.
        if (weapon_level > 0)
        {
            var weapon = AppManager.Instance.GetDataWeapons(weapon_level);
            stats.min_dmg += weapon.mindmg;
            stats.max_dmg += weapon.maxdmg;
        }
        if (trinket_level > 0)
        {
            var trinket = AppManager.Instance.GetDataTrinket(trinket_level);
            stats.min_dmg += trinket.mindmg;
            stats.max_dmg += trinket.maxdmg;
        }
        if (armor_level > 0)
        {
            var armor = AppManager.Instance.GetDataArmor(armor_level);
            stats.def += armor.def;
            stats.hp += armor.hp;
        }
        if (shield_level > 0)
        {
            var shield = AppManager.Instance.GetDataShield(shield_level);
            stats.def += shield.def;
            stats.block_change += shield.block_change;
        }

        // The ability and boost rates multiply: ability 0.2 and boost 0.5 give 1.2 × 1.5 = 1.8, so
        // min_dmg 10 becomes 18.
        float rate_dmg = 1 + ability_addition.value_dmg;
        float rate_def = 1 + ability_addition.value_def;
        if (Contains.isBoostOn(BoostEnum.BoostId.IncreaseDamage))
        {
            rate_dmg *= 1 + UserData.Instance.GetBoostData((int)BoostEnum.BoostId.IncreaseDamage).value;
        }
        if (Contains.isBoostOn(BoostEnum.BoostId.IncreaseDef))
        {
            rate_def *= 1 + UserData.Instance.GetBoostData((int)BoostEnum.BoostId.IncreaseDef).value;
        }

        // Rounding comes after the rates: def 7 at rate 1.1 gives 7.7, rounded to 8. HP and block
        // chance get no rate.
        stats.min_dmg = Mathf.RoundToInt(stats.min_dmg * rate_dmg);
        stats.max_dmg = Mathf.RoundToInt(stats.max_dmg * rate_dmg);
        stats.def = Mathf.RoundToInt(stats.def * rate_def);
        // These ability values add as they are, without any rate.
        stats.leech_life += ability_addition.value_leech_life;
        stats.crit_rate += ability_addition.value_critical_rate;
        stats.crit_damage += ability_addition.value_critical_dmg;
        stats.spd += ability_addition.value_attack_speed;
        return stats;
    }

    public void ResetHp()
    {
        // HP becomes the full maximum from the current equipment, abilities and boosts.
        hp = GetStateWithAbility().hp;
    }

    /// <summary>
    /// Leech: adds value, up to the max HP.
    /// </summary>
    public void DoRecoverHp(float value)
    {
        // The maximum is recomputed, so a change of armor level moves the cap at once.
        float hp_max = GetStateWithAbility().hp;
        float hp_new = Mathf.Min(hp + value, hp_max);
        // No gain means no effect and no bar change: hp 95, max 100, value 10 gives 100 and the
        // effect; hp already at 100, or a value of 0 or less, returns here.
        if (hp_new <= hp) return;

        hp = hp_new;
        if (GameManager.Instance != null)
        {
            GameManager.Instance.InitFx(PoolEnums.PoolFxId.fx_recover_hp, transform.position);
        }
        FillHpBar(hp_max);
    }

    /// <summary>
    /// An enemy's strike: blocked with block_change's chance, else the HP drops; at 0 HP the hero dies.
    /// </summary>
    public void DoHit(int damage)
    {
        // Once dead, further strikes are ignored, so DIE is entered only once.
        if (state_id == PlayerState.DIE) return;

        var stats = GetStateWithAbility();
        // A blocked strike costs no HP and leaves the bar as it is.
        if (Helper.IsMatchRandom(stats.block_change))
        {
            GameManager.Instance.InitHpNumber(transform.position, AppLanguages.Text_block_damage);
            return;
        }

        // HP may go below 0; the bar clamps it.
        hp -= damage;
        GameManager.Instance.InitHpNumber(transform.position, "-" + damage);
        FillHpBar(stats.hp);

        if (hp <= 0)
        {
            SwitchState(PlayerState.DIE);
        }
    }

    private void FillHpBar(float hp_max)
    {
        if (Hp_bar == null) return;
        // Fill is HP over the maximum, clamped to 0..1: hp 30 of 120 gives 0.25; a maximum of 0
        // gives an empty bar.
        Hp_bar.DoFill(hp_max > 0 ? Mathf.Clamp01(hp / hp_max) : 0);
    }
    #endregion

    #region Sound
    public void PlayMoveSound()
    {
        if (audio_source_move == null) return;
        // Repeated calls leave a playing sound running instead of restarting it.
        audio_source_move.loop = true;
        if (!audio_source_move.isPlaying) audio_source_move.Play();
    }

    public void StopMoveSound()
    {
        if (audio_source_move == null) return;
        audio_source_move.Stop();
    }
    #endregion

    #region Getter
    public AnimationHelper GetAnimationHelper()
    {
        // When unset in the editor, it is fetched once from this object and kept.
        if (animation_helper == null) animation_helper = GetComponent<AnimationHelper>();
        return animation_helper;
    }

    public string GetAnimationIdleKey() { return key_idle; }
    public string GetAnimationWalkKey() { return key_walk; }
    public string GetAnimationAttackKey() { return key_attack; }
    public string GetAnimationDieKey() { return key_die; }

    /// <summary>
    /// Includes the attack speed ability value.
    /// </summary>
    public float GetAttackSpeed() { return GetStateWithAbility().spd; }

    public Enemy GetTargetEnemy() { return target_enemy; }

    /// <summary>
    /// The next walking Update may then pick a new target.
    /// </summary>
    public void RemoveEnemy() { target_enemy = null; }

    public int GetDamage()
    {
        var stats = GetStateWithAbility();
        // Random.Range with ints excludes its maximum, hence the +1: min 5, max 8 gives 5 to 8.
        return Random.Range(stats.min_dmg, stats.max_dmg + 1);
    }

    public float GetLeechLifeValue() { return GetStateWithAbility().leech_life; }
    public float GetCriticalRate() { return GetStateWithAbility().crit_rate; }
    public float GetCriticalDmg() { return GetStateWithAbility().crit_damage; }
    #endregion
}
