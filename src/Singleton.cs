using UnityEngine;

/// <summary>
/// Scene singleton. Instance and InstanceAwake are the same lookup: the registered instance while
/// it is alive, else the first active T in the scene (even before its Awake ran), else null.
/// Neither creates an object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance => InstanceAwake();

    public static T InstanceAwake()
    {
        if (instance == null) instance = FindObjectOfType<T>();
        return instance == null ? null : instance;
    }

    protected virtual void Awake() => instance = this as T;

    protected virtual void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
