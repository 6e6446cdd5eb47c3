/*
 * Starts child cloud animators one by one in a ring, one every 0.3 seconds at most, until fifty
 * have started, with a sound at every fourth slot.
 */
using UnityEngine;
using System.Collections;

public class PosionCloud : MonoBehaviour
{
int currentCloudIndex = 0;

    public Animator[] Clouds;

	public void StartPoisionCloud()
	{
		StartCoroutine(StartPoisionCloudCoroutine(50));
	}

	void Awake()
	{
        
        Clouds = GetComponentsInChildren<Animator>(true);
		
	}

	IEnumerator StartPoisionCloudCoroutine(int nLoopCount)
	{
		while (nLoopCount>0)
		{
			// While this cloud is still active, neither the index nor the count moves, so the same
			// cloud is checked again after the wait.
			if (!Clouds[currentCloudIndex].gameObject.activeInHierarchy)
			{   
                if(currentCloudIndex%4==0)
                    GameManager.Instance.audioPoisonCloud.Play();

				Clouds[currentCloudIndex].gameObject.SetActive(true);
				Clouds[currentCloudIndex].Play("Cloud",0, 0f);

                currentCloudIndex++;
                // Wraps the index: with 8 clouds, 8 becomes 0.
                currentCloudIndex %= Clouds.Length;

				nLoopCount--;
			}

			yield return new WaitForSeconds(0.3f);
		}
	}
}
