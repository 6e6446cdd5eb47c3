/*
 * After the base start check, the pet rolls every two seconds against the equipped pet's
 * grade-indexed stat, used as a percent chance to play an animation. Move pushes it left or right
 * with even odds and sets its facing.
 */
using UnityEngine;
using System.Collections;

public class Pet_Bocksu : PetAction {
    IEnumerator Start() {

        // The skill loop starts only after CheckStart finishes.
        yield return CheckStart();
        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine() {
        Debug.Log("복서 : 2초마다" + PetData.GetAt(Pet.UsedPet().PetId).Stats[Pet.UsedPet().Grade] + "% 확률");
        while (true) {
            yield return new WaitForSeconds(2f);
            // The stat is reread on each roll, so a stat of 30 gives a 30% chance every two
            // seconds.
            if (Random.Range(0f, 100f) < PetData.GetAt(Pet.UsedPet().PetId).Stats[Pet.UsedPet().Grade]) {
                PetAnimator.Play("Dampsirol");
            }
        }
    }

    public void Move() {

        if (Random.Range(0f, 100f) < 50f) { // 오른쪽 
            // A negative x scale mirrors the pet so it faces right.
            this.transform.localScale = new Vector3(-1f, 1f, 1f);
            PetBody.AddForce(Vector3.right * 100f);

        } else { // 왼쪽 

            this.transform.localScale = new Vector3(1f, 1f, 1f);

            PetSpriteRenderer.flipX = false;

            PetBody.AddForce(Vector3.left * 100f);
        }
    }
}
