/*
 * Runs the player's attack state on the shared animation helper. Start sets the animation speed
 * from attack speed, hooks the start, end and action events, captures the target enemy and plays
 * the attack clip. The action event resolves one hit: a block roll may turn it into a miss;
 * otherwise defence-adjusted damage drives life leech, a critical roll, death bookkeeping, hit
 * effects and damage text. The end event switches to walking only once the enemy is dead. End must
 * unhook the same handlers and reset the speed.
 */
using UnityEngine;

public class PlayerAttack : PlayerState
{
    private AnimationHelper animator;
    private Enemy enemy;

    public override void Start()
    {
        this.animator = this.param.GetAnimationHelper();
        this.animator.SetSpeed(this.param.GetAttackSpeed());
        this.animator.OnStartAnimation += AnimatorOnOnStartAnimation;
        this.animator.OnEndAnimation += AnimatorOnOnEndAnimation;
        this.animator.OnActionAnimation += HitBox;

        // Captured once here, so HitBox and the end handler keep using this same enemy.
        this.enemy = this.param.GetTargetEnemy();
        PlayAnimation();
    }

    private void PlayAnimation(){
        animator.PlayAnimation(this.param.GetAnimationAttackKey(),0);
    }

    private void AnimatorOnOnStartAnimation()
    {
        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Sword_Woosh);
    }

    private void AnimatorOnOnEndAnimation()
    {
        // While the enemy still lives, nothing happens here and the player stays in the attack
        // state.
        if (enemy.IsEmptyHP())
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.SetStateMove(true);
            }
            this.param.SwitchState(Player.PlayerState.WALK);
        }
    }

    private void HitBox(){
        var positionEnemy = this.enemy.GetPositionRender();
        // Random offset of up to 0.5 on each axis, shared by the hit effect and the damage number.
        positionEnemy.x +=  Random.Range(-0.5f,0.5f);
        positionEnemy.y +=  Random.Range(-0.5f,0.5f);
        
        // enemy block
        if (Helper.IsMatchRandom(this.enemy.GetBlockChange()) && !Contains.is_never_miss){
            // A blocked hit shows the miss text and skips damage, leech, sound and effects, unless
            // the never-miss flag is set.
            GameManager.Instance.InitDamageNumber(positionEnemy,AppLanguages.Text_miss_damage);
            return;
        }
        // get real damage
        var realDamage = Singleton<AppManager>.Instance.GetRealDamage(this.param.GetDamage(),this.enemy.GetDef());
        
        //logic leech life
        float valueLeechLife = this.param.GetLeechLifeValue()*realDamage;
        // logic critical rate
        int damage_critical = Singleton<AppManager>.Instance.GetDamageWithCritical(realDamage,this.param.GetCriticalRate(),this.param.GetCriticalDmg());
        
        // Leech uses damage before the critical is applied. With leech 0.1 and real damage 50, the
        // player heals 5 even if the critical raises the hit to 100.
        this.param.DoRecoverHp(valueLeechLife);

        this.enemy.DoHit(damage_critical);

        if (enemy.IsEmptyHP()){
            this.enemy.DoDie();
            this.param.RemoveEnemy();
            if (GameManager.Instance != null)
            {
                GameManager.Instance.RemoveEnemy();
                GameManager.Instance.UpdateEnemyKilled(1);
                if (enemy.IsBoss())
                {
                    GameManager.Instance.UpdateNextLevelProcess();
                }
            }
        }
        
        // Do effect
        SoundManagerExtension.PlayAudioSound(AudioEnums.SoundId.Fx_Hit_Body);
        GameManager.Instance.InitFx(PoolEnums.PoolFxId.fx_hit,positionEnemy);
        // Zero real damage shows the block text. A critical is recognised by the critical result
        // differing from realDamage.
        if(realDamage != 0){
            if (damage_critical != realDamage)
            {
                GameManager.Instance.InitDamageNumber(positionEnemy,string.Format(AppLanguages.Text_critical_damage, damage_critical.ToString()));
            }
            else
            {
                GameManager.Instance.InitDamageNumber(positionEnemy,damage_critical.ToString());
            }
        }
        else{
            GameManager.Instance.InitDamageNumber(positionEnemy,AppLanguages.Text_block_damage);
        }
    }

    public override void End()
    {
        this.animator.OnStartAnimation -= AnimatorOnOnStartAnimation;
        this.animator.OnEndAnimation -= this.AnimatorOnOnEndAnimation;
        this.animator.OnActionAnimation -= this.HitBox;
        // Restores normal speed, since Start changed it to the attack speed.
        this.animator.SetSpeed(1);
    }
}
