/// <summary>
/// Plays the death animation on the shared animation helper and, when it ends, asks the game
/// manager to refresh the game. End unhooks the handler so it cannot fire again.
/// </summary>
public class PlayerDie : PlayerState
{
    private AnimationHelper animation;
    public override void Start()
    {
        animation = this.param.GetAnimationHelper();
        animation.OnEndAnimation += AnimationOnOnEndAnimation;
        
        animation.PlayAnimation(this.param.GetAnimationDieKey(),0);
    }

    private void AnimationOnOnEndAnimation()
    {
        Singleton<GameManager>.Instance.RefreshGame(true);
    }

    public override void End()
    {
        animation.OnEndAnimation -= AnimationOnOnEndAnimation;
    }
}
