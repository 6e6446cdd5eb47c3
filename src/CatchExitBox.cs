/*
 * Reacts when an active collider tagged box leaves this object's 2D trigger: a Boss goes back to
 * screen center, other objects with a HealthComponent get Push.
 */
using UnityEngine;

public class CatchExitBox : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("box") && other.gameObject.activeInHierarchy)
        {
            HealthComponent component = other.GetComponent<HealthComponent>();
            if (component != null)
            {
                if (other.GetComponent<Boss>() != null)
                {
                    // Viewport (0.5, 0.5) is the middle of the main camera's view; storing it as a
                    // Vector2 drops z.
                    Vector2 centerPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
                    
                    {
                        other.transform.position = centerPosition;
                    }
                }
                else
                {
                    component.Push();
                }
            }
        }
    }
}
