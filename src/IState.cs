/// <summary>
/// Base of a state machine's states: the owner hands each state its param, then calls Start when
/// it enters the state and End when it leaves it. Start and End are virtual, not abstract, because
/// PlayerState derives from this without being abstract.
/// </summary>
public abstract class IState<T>
{
    protected T param;

    public void SetParam(T _param)
    {
        param = _param;
    }

    public virtual void Start() { }

    public virtual void End() { }
}
