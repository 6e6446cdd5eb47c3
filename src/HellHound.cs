/*
 * Plays a cached child sound on request and can deactivate its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class HellHound : MonoBehaviour
{
	private AudioSource waguSound;

	private void Awake()
	{
		// Requires a direct child named waguwagu that carries an AudioSource.
		waguSound = transform.Find("waguwagu").GetComponent<AudioSource>();
	}

	public void SetFalse()
	{
		gameObject.SetActive(false);
	}

	public void WaguPlay()
	{
		waguSound.Play();
	}
}
