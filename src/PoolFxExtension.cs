/*
 * Static wrappers that route effect-pool calls to the PoolFx singleton, converting the PoolFxId
 * enum to its int key. SetPool and the register and remove calls first check InstanceAwake and
 * return silently when it gives null, so components can call them safely while the pool is gone.
 * GetPool has no such check and passes InstanceAwake's result straight on.
 */
using UnityEngine;

public static class PoolFxExtension
{
    public static void SetPool(PoolEnums.PoolFxId id, Transform poolComponent){
        if (Singleton<PoolFx>.InstanceAwake() == null)
            return ;
        
        Singleton<PoolFx>.Instance.SetPools((int) id,poolComponent);
    }

    public static Transform GetPool(PoolEnums.PoolFxId id, bool IsEnable = true){
        // IsEnable is forwarded unchanged to GetPools.
        return Singleton<PoolFx>.InstanceAwake().GetPools((int) id,IsEnable);
    }
    
    /// <summary>
    /// Add Pool Register
    /// </summary>
    public static void RegisterPoolExtension(PoolRegister register)
    {
        if (Singleton<PoolFx>.InstanceAwake() == null)
            return;
        Singleton<PoolFx>.Instance.RegisterPoolExtension(register);
    }

    
    /// <summary>
    /// Remove Pool Register
    /// </summary>
    public static void RemovePoolExtension(PoolRegister register)
    {
        if (Singleton<PoolFx>.InstanceAwake() == null)
            return;
        Singleton<PoolFx>.Instance.RemovePoolExtension(register);
    }


    public static void RemovePoolKeyExtension(PoolEnums.PoolFxId id, bool IsDestroy = true)
    {
        if (Singleton<PoolFx>.InstanceAwake() == null)
            return;
        
        // IsDestroy is forwarded unchanged. PoolFxRegister passes false when it tears down.
        Singleton<PoolFx>.Instance.RemovePoolKeys((int) id,IsDestroy);
    }
}
