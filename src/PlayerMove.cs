/// <summary>
/// Starts the move sound and walk animation on entry, and stops the move sound on exit.
/// </summary>
public class PlayerMove : PlayerState
{
    public override void Start()
    {
        var animHelper = this.param.GetAnimationHelper();
        this.param.PlayMoveSound();
        animHelper.PlayAnimation(this.param.GetAnimationWalkKey(),0);
    }

    public override void End()
    {
        this.param.StopMoveSound();
    }
}
