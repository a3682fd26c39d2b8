/*
 * Static entry points that turn a PoolGlobalId into an int key and forward it to the scene's
 * PoolGlobal, found through Singleton. SetPool and the register and key-removal calls return
 * quietly when no PoolGlobal is found.
 */
using UnityEngine;

public static class PoolGlobalExtension
{
    /// <summary>
    /// Does nothing when no PoolGlobal instance exists.
    /// </summary>
    public static void SetPool(PoolEnums.PoolGlobalId id, Transform poolComponent){
        // InstanceAwake also finds a PoolGlobal whose Awake has not run yet, so registers can fill
        // it from their own Awake.
        if (Singleton<PoolGlobal>.InstanceAwake() == null)
            return ;
        
        // This int cast gives the same key that GetPool and RemovePoolKeyExtension use.
        Singleton<PoolGlobal>.Instance.SetPools((int) id,poolComponent);
    }

    public static Transform GetPool(PoolEnums.PoolGlobalId id, bool IsEnable = true){
        return Singleton<PoolGlobal>.InstanceAwake().GetPools((int) id,IsEnable);
    }
    
    /// <summary>
    /// Add Pool Register
    /// </summary>
    public static void RegisterPoolExtension(PoolRegister register)
    {
        if (Singleton<PoolGlobal>.InstanceAwake() == null)
            return;
        Singleton<PoolGlobal>.Instance.RegisterPoolExtension(register);
    }

    
    /// <summary>
    /// Remove Pool Register
    /// </summary>
    public static void RemovePoolExtension(PoolRegister register)
    {
        if (Singleton<PoolGlobal>.InstanceAwake() == null)
            return;
        Singleton<PoolGlobal>.Instance.RemovePoolExtension(register);
    }


    public static void RemovePoolKeyExtension(PoolEnums.PoolGlobalId id, bool IsDestroy = true)
    {
        if (Singleton<PoolGlobal>.InstanceAwake() == null)
            return;
        
        Singleton<PoolGlobal>.Instance.RemovePoolKeys((int) id,IsDestroy);
    }
}
