/*
 * Launches any "box"-tagged object entering this trigger toward this object's position at speed
 * 10.
 */
using UnityEngine;

public class Blackhole : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("box"))
        {
            Vector2 normalized = (this.transform.position - other.transform.position);
            // Normalizing makes the speed 10 whatever the distance between the two objects.
            normalized.Normalize();
            other.GetComponent<Rigidbody2D>().velocity = (normalized * 10f);
        }
    }
}
