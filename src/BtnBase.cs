using UnityEngine;

public class BtnBase : MonoBehaviour {

    [SerializeField] private Sprite up;
    [SerializeField] private Sprite down;

    private SpriteRenderer PetSpriteRenderer;

    protected virtual void Awake() {
        PetSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public virtual void OnTouchDown() {
        PetSpriteRenderer.sprite = down;
    }

    public virtual void OnTouchUp() {
        PetSpriteRenderer.sprite = up;
    }
}
