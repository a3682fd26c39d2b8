/*
 * Pooled effect that, when returned, hands its own transform back to the effect pool under its
 * configured id.
 */
using UnityEngine;

public class PoolFxComponent : PoolComponent
{
    [Header("Option")]
    [SerializeField] private PoolEnums.PoolFxId id;

    public override void ReturnPools()
    {
        PoolFxExtension.SetPool(id,this.transform);
    }
}
