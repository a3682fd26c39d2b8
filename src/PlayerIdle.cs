/// <summary>
/// Plays the idle animation when entered and does nothing on exit.
/// </summary>
public class PlayerIdle : PlayerState
{
    public override void Start()
    {
        var animHelper = this.param.GetAnimationHelper();
        animHelper.PlayAnimation(this.param.GetAnimationIdleKey(),0);
    }

    public override void End()
    {

    }
}
