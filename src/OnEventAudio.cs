using UnityEngine;

public class OnEventAudio : MonoBehaviour
{
	void Play(int sound)
	{
		switch (sound)
		{
			case 0:
				GameManager.RankRecord.audioDanger.Play();
				break;
			case 1:
				GameManager.RankRecord.audioReady.Play();
				break;
		}
	}
}
