/// <summary>
/// Base of the player states, holding an optional state name string.
/// </summary>
public class PlayerState : IState<Player>
{
    protected string state;

    protected PlayerState(){}

    public PlayerState(string state){
        this.state = state;
    }
}
