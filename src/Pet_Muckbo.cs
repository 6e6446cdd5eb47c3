/*
 * After CheckStart finishes, a loop either pushes the pet in a random direction or, once an active
 * "box" collider has entered its trigger, plays "eat" and hits it with eatAttack. Only one target
 * is held, and Update clears it once it is deactivated.
 */
using System.Collections;
using UnityEngine;

public class Pet_Muckbo : PetAction
{
	public GameObject eatRange;

	private Collider2D eatTarget;

	public Attack eatAttack;

	private IEnumerator Start()
	{
		yield return CheckStart();
		StartCoroutine(MoveCoroutine());
	}

	private void Update()
	{
		if (eatTarget != null && !eatTarget.gameObject.activeInHierarchy)
		{
			eatTarget = null;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform.tag.Equals("box") && eatTarget == null)
		{
			eatTarget = other;
		}
	}

	private IEnumerator MoveCoroutine()
	{
		while (true)
		{
			if (eatTarget == null || !eatTarget.gameObject.activeInHierarchy)
			{
				PetAnimator.Play("walk");
				// With even odds, the pet is mirrored and pushed right, or unmirrored and pushed
				// left.
				if (Random.Range(0f, 100f) < 50f)
				{
					transform.localScale = new Vector3(-1f, 1f, 1f);
					PetBody.AddForce(Vector2.right * 300f);
				}
				else
				{
					transform.localScale = new Vector3(1f, 1f, 1f);
					PetSpriteRenderer.flipX = false;
					PetBody.AddForce(Vector2.left * 300f);
				}
			}
			else
			{
				PetAnimator.Play("eat");
				eatTarget.GetComponent<Damaged>().TriggerOn(eatAttack);
			}
			// The pause between steps is the Stats entry at the used pet's Grade.
			yield return new WaitForSeconds(PetData.GetAt(Pet.UsedPet().PetId).Stats[Pet.UsedPet().Grade]);
		}
	}
}
