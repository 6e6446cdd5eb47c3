/*
 * Drifts a tornado sideways at random speeds while enabled, then plays its end animation; OnEnable
 * starts the drift coroutine, OnDisable stops it, gen forwards to a child GenFragment, and Die
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Tornado : MonoBehaviour
{
	GenFragment FragGen;
	
	Coroutine tormove;

	Attack[] TAttacks;

	IEnumerator Tor()
	{
		// Seven one-second steps, each picking a new horizontal speed in [-1.5, 1.5], so drifting
		// lasts about seven seconds.
		for (int i = 0; i < 7; i++)
		{
		
			GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), 0);
			yield return new WaitForSeconds(1f);

		}
		GetComponent<Animator>().Play("tornado_end");


}

	void Awake()
	{
		FragGen = GetComponentInChildren<GenFragment>();
		TAttacks = this.GetComponentsInChildren<Attack>();
	}

	void OnEnable()
	{
        GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), 0);
		tormove = StartCoroutine(Tor());

	}

	void OnDisable()
	{
		// Uses the handle stored in OnEnable, so only this enable's coroutine stops.
		StopCoroutine(tormove);
	}

	public void gen()
	{
		FragGen.gen();
	}

	public void Die()
	{
		this.gameObject.SetActive(false);
	}
}
