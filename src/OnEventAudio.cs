/*
 * Plays a shared GameManager audio source by index; other indexes play nothing.
 */
using UnityEngine;

public class OnEventAudio : MonoBehaviour
{
	void Play(int sound)
	{
		switch (sound)
		{
			case 0:
				GameManager.Instance.audioDanger.Play();
				break;
			case 1:
				GameManager.Instance.audioReady.Play();
				break;
		}
	}
}
