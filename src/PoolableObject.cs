/*
 * Pooled objects record their owning pool in Create, which also deactivates them, and Push later
 * returns them to that owner.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
	protected PrefabPool<PoolableObject> Parent;

	protected ObjectPool<PoolableObject> Pool;

	public virtual void Create (ObjectPool<PoolableObject> sourceCache) 
	{
		Pool = sourceCache;
		gameObject.SetActive(false);
	}

	public virtual void Create (PrefabPool<PoolableObject> sourcePool) 
	{
		Parent = sourcePool;
		gameObject.SetActive(false);
	}

	public virtual void Push ()
	{
		// Create must run first; Parent wins when set, otherwise the object goes back to Pool.
		if (Parent == null) Pool.PushObject(this);
		else Parent.PushObject(this);
	}
}
