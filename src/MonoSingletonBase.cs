/*
 * Gives each MonoBehaviour type T one shared instance. The first read of Instance looks for T in
 * the scene and, if there is none, creates a new GameObject carrying T.
 */
using UnityEngine;

public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    // 单例
    public static T Instance
    {
        get
        {
            // A destroyed Unity object compares equal to null, so the lookup runs again after the
            // cached instance is destroyed.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject { name = "(Singleton)" + typeof(T).ToString() }.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Instance never calls Init.
    /// </summary>
    public abstract void Init();
}
