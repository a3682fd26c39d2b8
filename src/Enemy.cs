using UnityEngine;

/// <summary>
/// One enemy of the fight: it takes its stats from an EnemyData row (a boss grows them by
/// BossLevelUp), strikes the hero while the hero fights it, and may drop coins when it dies.
/// </summary>
public class Enemy : MonoBehaviour, IEnemies
{
    #region Editor
    /// <summary>
    /// The pool this enemy goes back to.
    /// </summary>
    [SerializeField] private PoolEnums.PoolGlobalId pool_id = PoolEnums.PoolGlobalId.Enemy_1;
    /// <summary>
    /// Where hit numbers and effects show; the enemy's own position when unset.
    /// </summary>
    [SerializeField] private Transform render = default;
    #endregion

    #region Private Var
    private EnemyData data = new EnemyData();
    private int hp = 0;
    private bool is_boss = false;
    private float time_attack = 0;
    #endregion

    #region Unity
    /// <summary>
    /// Strikes every 1/spd seconds while the hero fights this enemy.
    /// </summary>
    private void Update()
    {
        Player player = GameManager.Instance != null ? GameManager.Instance.GetPlayer() : null;
        if (player == null || player.GetState() != Player.PlayerState.ATTACK || player.GetTargetEnemy() != this || IsEmptyHP())
        {
            time_attack = 0;
            return;
        }

        float interval = data.spd > 0 ? 1f / data.spd : 1f;
        time_attack += Time.deltaTime;
        if (time_attack < interval) return;
        time_attack -= interval;

        int damage = Random.Range(data.min_dmg, data.max_dmg + 1);
        int real = Singleton<AppManager>.Instance.GetRealDamage(damage, player.GetStateWithAbility().def);
        AudioEnums.SoundId.Fx_Monster_Attack.PlayAudioSound();
        player.DoHit(real);
    }
    #endregion

    #region IEnemies
    public void Init(EnemyData param, bool _is_boss)
    {
        is_boss = _is_boss;
        // A copy: a boss's growth never changes the row handed in.
        BossLevelUp boss = is_boss ? AppManager.Instance.GetDataBossLevelUp() : default;
        data = param.Grown(boss.dmg, boss.def, boss.hp);

        hp = data.hp;
        time_attack = 0;
    }

    public void ReturnToPool()
    {
        PoolGlobalExtension.SetPool(pool_id, transform);
    }

    public void SetPosition(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public Vector2 GetPosition()
    {
        return transform.position;
    }
    #endregion

    #region Fight
    public bool IsEmptyHP()
    {
        return hp <= 0;
    }

    public Vector2 GetPositionRender()
    {
        return render != null ? render.position : transform.position;
    }

    public float GetBlockChange()
    {
        return data.block_change;
    }

    public int GetDef()
    {
        return data.def;
    }

    public bool IsBoss()
    {
        return is_boss;
    }

    public void DoHit(int damage)
    {
        hp -= damage;
    }

    /// <summary>
    /// Smoke and the death sound; with the drop rate's chance, coins go to the saved game and fly
    /// to the counter.
    /// </summary>
    public void DoDie()
    {
        Vector2 position = GetPositionRender();
        GameManager.Instance.InitFx(PoolEnums.PoolFxId.fx_smoke, position);
        AudioEnums.SoundId.Fx_Dead.PlayAudioSound();

        float rate_drop = GameConfig.Instance.rate_drop_gold;
        if (Contains.isBoostOn(BoostEnum.BoostId.IncreaseRateDropGold))
        {
            rate_drop += UserData.Instance.GetBoostData((int)BoostEnum.BoostId.IncreaseRateDropGold).value;
        }
        if (!Helper.IsMatchRandom(rate_drop)) return;

        float coins = Random.Range(GameConfig.Instance.min_gold_drop, GameConfig.Instance.max_gold_drop + 1);
        coins *= 1 + AppManager.Instance.GetEnemyValueLevelUp().gold;
        coins *= 1 + UserData.Instance.GetValueAbility((int)AbilityEnum.AbilityId.IncreaseCoinEarn);
        if (Contains.isBoostOn(BoostEnum.BoostId.IncreaseGold))
        {
            coins *= 1 + UserData.Instance.GetBoostData((int)BoostEnum.BoostId.IncreaseGold).value;
        }
        if (is_boss)
        {
            coins *= 1 + AppManager.Instance.GetDataBossLevelUp().gold;
        }

        int value = Mathf.Max(1, (int)coins);
        UserData.Instance.Coin += value;
        GameManager.Instance.InitFxCoin(value, position, Singleton<UIGame>.Instance.GetGoldIconPosition(), 15);
    }
    #endregion
}
