/*
 * Funnels every overload, by scene id or by scene name with optional start and end callbacks or a
 * message, into one private method. If a LoadingManager singleton can be woken, it receives the
 * callbacks, runs the load and is returned; otherwise the scene is loaded directly with
 * SceneManager.LoadScene, the callbacks run around that call and null is returned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LoadingManagerExtension
{
    #region SceneId
    public static LoadingManager ExecuteLoading(SceneEnum.SceneId sceneID)
    {
        return ExecuteLoading(SceneEnum.GetKey(sceneID), null, null, string.Empty);
    }

    public static LoadingManager ExecuteLoading(SceneEnum.SceneId sceneID, System.Action onEnd)
    {
        return ExecuteLoading(SceneEnum.GetKey(sceneID), null, onEnd, string.Empty);
    }
    #endregion
    #region key

    public static LoadingManager ExecuteLoading(string scene)
    {
        return ExecuteLoading(scene, null, null, string.Empty);
    }

    public static LoadingManager ExecuteLoading(string scene, string message)
    {
        return ExecuteLoading(scene, null, null, message);
    }

    public static LoadingManager ExecuteLoading(string scene, System.Action onStart)
    {
        return ExecuteLoading(scene, onStart, null, string.Empty);
    }

    public static LoadingManager ExecuteLoading(string scene, System.Action onStart, System.Action onEnd)
    {
        return ExecuteLoading(scene, onStart, onEnd, string.Empty);
    }

    private static LoadingManager ExecuteLoading(string scene, System.Action onStart, System.Action onEnd, string message)
    {
        if (Singleton<LoadingManager>.InstanceAwake() != null)
        {
            return Singleton<LoadingManager>.Instance.RegisterEvent(onStart, onEnd).Execute(scene, true, true, message);
        }
        else
        {
            // Here onEnd runs right after LoadScene returns, before the new scene is active, and
            // message is not used.
            onStart?.Invoke();
            SceneManager.LoadScene(scene);
            onEnd?.Invoke();
        }
        return null;
    }

    #endregion
}
