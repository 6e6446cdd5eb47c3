/*
 * Each enable flings the coin with random upward force, then calls Push three seconds later.
 */
using UnityEngine;
using System.Collections;

public class Coin : PoolableObject {
	void OnEnable()
	{
		GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-400.0f,400.0f),Random.Range(100.0f,600.0f)));
		StartCoroutine(waitPush());
	}

	IEnumerator waitPush()
	{
		yield return new WaitForSeconds(3.0f);
		Push();
	}
}
