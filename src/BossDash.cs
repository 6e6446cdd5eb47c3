/*
 * Moves the boss to a random spot in a camera-based rectangle and replays its dash animation on
 * every dashPerDamaged-th call to Do.
 */
using UnityEngine;


public class BossDash : MonoBehaviour
{
    [SerializeField]
    private int dashPerDamaged = 5;
    private int _tickCount;

    private Vector2 _leftBottomPoint;
    private Vector2 _rightTopPoint;
    private Animator _animator;


    void Awake()
    {
        _leftBottomPoint = Camera.main.ViewportToWorldPoint(new Vector2(0.1f, 0.5f));
        // Viewport y 1.2 lies above the screen top, so the area spans mid-screen to past the top
        // edge.
        _rightTopPoint = Camera.main.ViewportToWorldPoint(new Vector2(0.9f, 1.2f));
        _animator = GetComponent<Animator>();
    }


    public void Do()
    {
        _tickCount += 1;
        // With 5, calls 5, 10 and 15 dash; zero would throw here.
        if (_tickCount % dashPerDamaged == 0)
        {
            Vector2 nextPosition = new Vector2(
                Random.Range(_leftBottomPoint.x, _rightTopPoint.x),
                Random.Range(_leftBottomPoint.y, _rightTopPoint.y));
            transform.position = nextPosition;
            _animator.Play("dash", 0, 0f);
        }
    }
}
