/// <summary>
/// Effect pool manager type with an empty constructor. All of its behaviour comes from
/// PoolManager&lt;PoolFx&gt;.
/// </summary>
public class PoolFx : PoolManager<PoolFx>
{
    public PoolFx()
    {
        
    }
}
