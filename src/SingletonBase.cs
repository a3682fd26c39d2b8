/// <summary>
/// Creates one shared T on the first read of Instance, using its parameterless constructor; Init
/// does nothing unless a subclass overrides it.
/// </summary>
public abstract class SingletonBase<T> where T : new()
{
    private static T instance;

    // 单例
    public static T Instance
    {
        get
        {
            if (instance == null) instance = new T();
            return instance;
        }
    }

    public virtual void Init() { }
}
