using UnityEngine;

// A broken block splits into smaller blocks from the block pools.
public class BlockDivide : MonoBehaviour
{
	[SerializeField]
	private int poolIndex = 0;
	[SerializeField]
	private int divideCount = 4;

	public void Divide()
	{
		for (int i = 0; i < divideCount; i++)
		{
			Block block = ObjectPoolManager.Instance.blockPoolList[poolIndex].PopObject() as Block;
			block.Gen(transform.position);
			block.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-600f, 600f), Random.Range(200f, 600f)));
		}
	}
}
