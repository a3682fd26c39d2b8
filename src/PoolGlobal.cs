/// <summary>
/// Global pool manager type with an empty constructor. All of its behaviour comes from
/// PoolManager&lt;PoolGlobal&gt;.
/// </summary>
public class PoolGlobal : PoolManager<PoolGlobal>
{
    public PoolGlobal()
    {
        
    }
}
