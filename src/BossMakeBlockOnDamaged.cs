/*
 * Counts Do calls and, on every makePerDamaged-th call, takes makeCount blocks from the first
 * block pool, spawns them here and flings them.
 */
using UnityEngine;

public class BossMakeBlockOnDamaged : MonoBehaviour
{
    [SerializeField]
    private int makePerDamaged = 5;
    [SerializeField]
    private int makeCount = 2;
    private int count;

    public void Do()
    {
        // Pre-increment means calls 5, 10 and 15 spawn when makePerDamaged is 5.
        if(++count%makePerDamaged==0)
        {
            for(int i=0;i<makeCount;i++)
            {
                Block block = ObjectPoolManager.Instance.blockPoolList[0].PopObject() as Block;
                block.Gen(transform.position);
                // Vertical force of 200 to 600 always pushes upward, while horizontal force
                // scatters either side.
                block.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-750f,750f),Random.Range(200f,600f)));
            }
        }
    }
}
