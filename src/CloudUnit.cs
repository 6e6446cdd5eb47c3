/*
 * Deactivates its own GameObject when SetFalse is called, hiding the whole object.
 */
using UnityEngine;

public class CloudUnit : MonoBehaviour {

	public void SetFalse(){ this.gameObject.SetActive (false); }
}
