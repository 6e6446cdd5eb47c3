/*
 * Once the start check finishes, plays the pet's "Action" animation repeatedly, with each cycle
 * lasting the used pet's stat for its grade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pet_Gamegi : PetAction
{
	private IEnumerator Start()
	{
		yield return CheckStart();
		StartCoroutine(ActionCoroutine());
	}

	private IEnumerator ActionCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(2f);
			PetAnimator.Play("Action");
			// Waits out the rest of the cycle; with a stat of 5, the cycle is 2 + 3 = 5 seconds.
			yield return new WaitForSeconds(PetData.GetAt(Pet.UsedPet().PetId).Stats[Pet.UsedPet().Grade] - 2f);
		}
	}

	public void RandomAction()
	{
		MainManager.Instance.GamegiAction();
	}
}
