/*
 * Base pet behaviour: caches animator, sprite renderer and body, and keeps animation off until the
 * main manager's ready flag turns false.
 */
using UnityEngine;
using System.Collections;

public class PetAction : MonoBehaviour
{
    protected Animator PetAnimator;
    protected SpriteRenderer PetSpriteRenderer;
    protected Rigidbody2D PetBody;

    protected virtual void Awake()
    {
        PetAnimator = GetComponent<Animator>();
        PetSpriteRenderer = GetComponent<SpriteRenderer>();
        PetBody = GetComponent<Rigidbody2D>();

        PetAnimator.enabled = false;
    }

    protected IEnumerator CheckStart()
    {
        // Polls once per frame while the flag is true.
        while (MainManager.Instance.isReady)
            yield return null;

        PetAnimator.enabled = true;
    }
}
