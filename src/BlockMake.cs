/*
 * Periodically spawns pooled blocks at this object's position and pushes each one in a rotating
 * direction; StartMakeBlock begins the loop and ClearMakeBlock stops it.
 */
using UnityEngine;
using System.Collections;

public class BlockMake : MonoBehaviour
{
    [SerializeField]
    private float makeDelay = 4f;

    [SerializeField]
    private float makeCount = 8f;

    private Vector3[] dir = {
        Vector3.up, Vector3.right, Vector3.down, Vector3.left
    };

    Coroutine co;
	public void StartMakeBlock(){co =StartCoroutine(IeMakeBlock());}
	public void ClearMakeBlock(){StopCoroutine (co); co = null;        }

    private IEnumerator IeMakeBlock()
    {
        int count = 0;

        while (true)
        {
            // Blocks are made only while isReady is false, but the delay still runs each cycle.
            if (!MainManager.Instance.isReady)
            {
                for (int j = 0; j < makeCount; j++)
                {
                    Block block = ObjectPoolManager.Instance.blockPoolList[0].PopObject() as Block;

                    block.Gen(transform.position);
                    // Pre-increment sends the first block right, then down, left, up; count
                    // persists, so with makeCount 8 each cycle covers every direction twice.
                    block.GetComponent<Rigidbody2D>().AddForce(dir[++count % 4] * 600f);
                }
            }

            yield return new WaitForSeconds(makeDelay);
        }
    }

}
