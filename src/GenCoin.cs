/*
 * Each gen call has about a one-in-ten chance to pop a pooled coin here.
 */
using UnityEngine;

public class GenCoin : MonoBehaviour {

	private float chance = 0.1f;

	public void gen()
    {
		float roll = Random.Range(0.0f, 1.0f);
		if(roll <= chance)
        {
			Coin coin = ObjectPoolManager.Instance.coinPool.PopObject() as Coin;
			coin.transform.position = transform.position;

		}
	}

}
