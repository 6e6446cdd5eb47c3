/*
 * Spins a 2D body at start; when it enters a trigger tagged "wall", it is set upright, halted and
 * plays "boom".
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
	void Start()
	{
		GetComponent<Rigidbody2D>().AddTorque(Random.Range(2400f, 360f));
	}

	void Die()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {
		 if (other.tag == "wall") {
			transform.rotation = Quaternion.identity;
			GetComponent<Animator>().Play ("boom");
			// Stops spin, fall and drift so the blast stays where it hit.
			GetComponent<Rigidbody2D>().freezeRotation = true;
			GetComponent<Rigidbody2D>().gravityScale = 0;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		} 
	}

	void BoomStart()
	{

	}
}
