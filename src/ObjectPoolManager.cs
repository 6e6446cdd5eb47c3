/*
 * Keeps one manager alive across scene loads and, on its first Awake, loads prefabs from Resources
 * and builds a pool for each. The fragment and number prefabs get ObjectPool instances; coins, the
 * door and ten block types get PrefabPool instances, with the block pools held in a list in a
 * fixed order. Each pool's factory instantiates its prefab under a shared root object named after
 * the prefab plus "Pool" and passes the new object its owning pool through Create. CleanAllBox
 * calls Clean on every block pool and on the door pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour
{
    private static ObjectPoolManager instance;
    public static ObjectPoolManager Instance
    {
        get
        {
            // This is null until the first manager's Awake has run, so callers must not use it
            // earlier than that.
            return instance;
        }
    }

    ////// Using Game Object ////////////////////////////////////////////////////////////////////////
    public ObjectPool<PoolableObject> fragmentPool;
    public ObjectPool<PoolableObject> numberPool;
    public PrefabPool<PoolableObject> coinPool;
    
    public List<PrefabPool<PoolableObject>> blockPoolList;
    public PrefabPool<PoolableObject> blockDoorPool;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }
        else
        {
            // Later copies, such as one in a reloaded scene, are destroyed, so only the first
            // manager's pools exist.
            DestroyImmediate(this.gameObject);
        }
    }


    private void Init()
    {
        blockPoolList = new List<PrefabPool<PoolableObject>>(); // 풀 리스트 생성
        
        fragmentPool = MakeIndexPool(Resources.Load<PoolableObject>("Prefab/fragment_p"), 100);
        numberPool = MakeIndexPool(Resources.Load<PoolableObject>("Prefab/number_p"), 10);
        coinPool = MakePool(Resources.Load<PoolableObject>("Prefab/coin_p"), 200);
        
        // List positions follow the order of these Add calls, starting with block_p at index 0, so
        // inserting or reordering an Add changes which prefab each index returns.
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/block_p"), 250));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/middle_block_p"), 16));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/big_block_p"), 4));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/black_block_p"), 4));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/gen_block_p"), 6));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/ball_block_p"), 60));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/red_block_p"), 10));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/blue_block_p"), 10));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/superbig_block_p"), 4));
        blockPoolList.Add(MakePool(Resources.Load<PoolableObject>("Prefab/bigblack_block_p"), 4));

        blockDoorPool = MakePool(Resources.Load<PoolableObject>("Prefab/door_p"), 1);
    }

    public void CleanAllBox()
    {
        for (int i = 0; i < blockPoolList.Count; i++)
        {
            blockPoolList[i].Clean();
        }
        blockDoorPool.Clean();
    }
    ////// Using Game Object ////////////////////////////////////////////////////////////////////////





    private PrefabPool<PoolableObject> MakePool(PoolableObject aPrefab, int count)
    {
        // An existing root with this name is reused rather than duplicated.
        GameObject poolRoot = GameObject.Find(aPrefab.name + "Pool");
        if (poolRoot == null) poolRoot = new GameObject(aPrefab.name + "Pool");

        // The variable is set to null first so the factory lambda can capture it and use the
        // assigned pool when it runs later.
        PrefabPool<PoolableObject> pool = null;
        pool = new PrefabPool<PoolableObject>(count, () =>
        {
            PoolableObject obj = Instantiate(aPrefab);
            obj.transform.SetParent(poolRoot.transform);
            obj.Create(pool);
            return obj;
        });
        pool.Allocate();
        // The root, and the pooled objects under it, survive scene loads just as the manager does.
        DontDestroyOnLoad(poolRoot);
        return pool;
    }

    /// <summary>
    /// Builds the pool the same way as MakePool, but as an ObjectPool rather than a PrefabPool.
    /// </summary>
    private ObjectPool<PoolableObject> MakeIndexPool(PoolableObject aPrefab, int count)
    {
        GameObject poolRoot = GameObject.Find(aPrefab.name + "Pool");

        if (poolRoot == null) poolRoot = new GameObject(aPrefab.name + "Pool");

        ObjectPool<PoolableObject> pool = null;
        pool = new ObjectPool<PoolableObject>(count, () =>
        {
            PoolableObject obj = Instantiate(aPrefab);
            obj.transform.SetParent(poolRoot.transform);
            obj.Create(pool);
            return obj;
        });
        pool.Allocate();
        DontDestroyOnLoad(poolRoot);
        return pool;
    }
}
