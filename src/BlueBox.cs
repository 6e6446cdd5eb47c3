/*
 * Pushes overlapping box-tagged bodies away from this object, with force growing with distance
 * from its center.
 */
using UnityEngine;

public class BlueBox : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag.Equals("box"))
        {
            other.GetComponent<Rigidbody2D>().AddForce((other.transform.position - transform.position) * 70);
        }
    }
}
