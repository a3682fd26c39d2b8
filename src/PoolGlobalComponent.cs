/*
 * Hands this object back to the global pool under the id set in the inspector.
 */
using UnityEngine;

public class PoolGlobalComponent : PoolComponent
{
    [Header("Option")]
    [SerializeField] private PoolEnums.PoolGlobalId id;

    public override void ReturnPools()
    {
        PoolGlobalExtension.SetPool(id,this.transform);
    }
}
