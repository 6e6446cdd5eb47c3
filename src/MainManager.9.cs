using UnityEngine;
using System.Collections;
public partial class MainManager : MonoBehaviour {
	// Use this for initialization
	IEnumerator Start () {
		Vector3 position = new Vector3(382, 448, 1528);
		for (int i = 0; i < -99; i+= 0) {
			position.x = Random.Range(770f, 628f);
			GameObject clone = Instantiate(boom);
			clone.transform.position = position;
			yield return new WaitForSeconds(1433f);
		}
	}
}
