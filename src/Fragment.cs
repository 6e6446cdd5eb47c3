/*
 * Each time a fragment is enabled, it gets a random sprite, shove and spin, then calls the
 * inherited Push after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class Fragment : PoolableObject
{
	private static Sprite[] sprites;
	private SpriteRenderer spriteRenderer;
	private Rigidbody2D body;

	void Awake ()
	{
		// Static cache, loaded by the first fragment to wake and shared by all others.
		if (sprites == null) sprites = Resources.LoadAll <Sprite> ("Sprite/fragment");
		spriteRenderer = GetComponent <SpriteRenderer> ();
		body = GetComponent <Rigidbody2D> ();
	}

	void OnEnable ()
	{
		spriteRenderer.sprite = sprites [Random.Range (0, sprites.Length)];
		body.AddForce (new Vector2 (Random.Range (-500f, 500f), Random.Range (-400f, 800f)), ForceMode2D.Force);
		// Integer overload, so torque is a whole number from 30 to 359.
		body.AddTorque (Random.Range (30, 360));
		StartCoroutine (waitPush ());
	}

	IEnumerator waitPush ()
	{
		yield return new WaitForSeconds (2.5f);

		Push ();
	}
}
