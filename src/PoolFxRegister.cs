/*
 * Scene component that fills the effect pool from a serialized list of prefab entries. Awake first
 * instantiates quantity copies of each prefab as its children and puts them into the pool, then
 * registers itself with the pool. OnDestroy unregisters it and removes each of its keys without
 * destroying objects. InstancePool(int) creates one extra child only for expandable entries.
 */
using UnityEngine;

public class PoolFxRegister : PoolRegister
{

	[System.Serializable]
	public struct PoolData
	{
		// ID Mapping With Enum PoolFxId
		public PoolEnums.PoolFxId pool_id;
		
		// Pool Prefab
		public Transform poolPrefab;
		
		// Quantity In Memory
		public int quantity;
		
		// Expand Mode
		public bool IsExpand;
	}


	// Define Pool Data
	[SerializeField] protected PoolData[] poolData;

	protected override void Awake()
	{
		InstancePool();
		PoolFxExtension.RegisterPoolExtension(this);
	}

	protected override void OnDestroy()
	{
		PoolFxExtension.RemovePoolExtension(this);
		RemovePoolKey();
	}

	protected override void RemovePoolKey()
	{
		for (var i = 0; i < poolData.Length; i++)
		{
			// False keeps the pooled objects alive while their keys are removed.
			PoolFxExtension.RemovePoolKeyExtension(poolData[i].pool_id,false);
		}
	}

	public override Transform InstancePool(int pool_key)
	{
		for (var i = 0; i < poolData.Length; i++)
		{
			var data = poolData[i];
			if ((int) data.pool_id == pool_key)
			{
				// Only the first entry matching the key is used. A non-expandable entry returns
				// null, the same as no match.
				if(!data.IsExpand)
					return null;
				
				return Instantiate(data.poolPrefab.gameObject,this.transform).transform;
			}
		}

		return null;
	}

	protected override void InstancePool()
	{
		for (var i = 0; i < poolData.Length; i++)
		{
			//Init In Memory
			var data = poolData[i];
			// A quantity of zero or less creates nothing for that entry.
			for (var j = 0; j < data.quantity; j++)
			{
				var instance = Instantiate(data.poolPrefab.gameObject,this.transform);
				
				// Set Pools In Memory
				PoolFxExtension.SetPool(data.pool_id,instance.transform);
			}
		}
	}
}
