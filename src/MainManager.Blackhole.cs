/*
 * Coroutine that deactivates the blackhole object after eight seconds of scaled game time.
 */
using System.Collections;
using UnityEngine;

public partial class MainManager : MonoBehaviour
{
	private IEnumerator IBlackhole()
	{
		yield return new WaitForSeconds(8f);
		blackhole.SetActive(false);
	}
}
