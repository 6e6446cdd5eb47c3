/*
 * Public DestroyUnit lets outside code remove this object's whole game object.
 */
using UnityEngine;

public class FireUnit : MonoBehaviour {
	public void DestroyUnit()
	{
		Destroy(gameObject);
	}
}
