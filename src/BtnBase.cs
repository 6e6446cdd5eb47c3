/*
 * Swaps the object's sprite between the pressed and released images as touch-down and touch-up
 * calls arrive.
 */
using UnityEngine;

public class BtnBase : MonoBehaviour {

    [SerializeField] private Sprite up;
    [SerializeField] private Sprite down;

    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Overrides must call base, or the touch handlers find no cached renderer.
    /// </summary>
    protected virtual void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public virtual void OnTouchDown() {
        spriteRenderer.sprite = down;
    }

    public virtual void OnTouchUp() {
        spriteRenderer.sprite = up;
    }
}
