/*
 * Plays one move-limited stage: Start colours the camera from the current map and starts Ready,
 * which loads the move counter and drops the stage's blocks from the object pools. Each
 * changeCount call spends one move, failing at zero, while setting BoxCount to zero clears the
 * stage; both outcomes notify MainManager and stop the Animator that GameStart enables.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class TimeattackManager : MonoBehaviour {

	static private TimeattackManager instance;

	static public TimeattackManager Instance {
		get { return instance; }
	}

    private void Awake()
    {
		// Only the first instance registers; later ones leave Instance unchanged.
		if (instance == null)
        {
            instance = this;
        }
    }

	void Start() {
        Camera.main.backgroundColor = Map.CurrentMap.Color;
		// Writes the field, not the property, so this zeroing does not trigger StageClear.
		boxCount = 0;
		
		StartCoroutine (Ready());
	}

    [SerializeField]
    private Canvas timeCanvas;
    [SerializeField]
    private Text counttext;
    private int boxCount;
    private int count;
    void GameEnd()
    {
        gameObject.GetComponent<Animator>().enabled = false;
    }

    public int BoxCount
    {
        get
        {
            return boxCount;
        }

        set
        {
            boxCount = value;
            if (boxCount == 0)
            {
                StageClear();
            }
        }
    }
    public void GameStart()
    {
        MainManager.Instance.GameStart();
        gameObject.GetComponent<Animator>().enabled = true;
    }

    public void StageFail()
    {

            GameEnd();
            MainManager.Instance.StoryFail();
    }
    public void StageClear()
    {
            MainManager.Instance.StoryClear();
            GameEnd();
 
    }

    public void changeCount()
    {
        count--;
        counttext.text = count + "";
        // With a limit of 8, the third call leaves 5 and starts the timer sound, replayed on each
        // later call; the eighth reaches 0 and fails the stage.
        if (count <= 5)
        {
            GameManager.Instance.audioTimer.Play();
        }

        if(count <= 0)
        {
            StageFail();
        }
    }
    private IEnumerator Ready() {

            // Spawns sit just above the top of the view (viewport y 1.1), across the middle 80% of
            // its width.
            Vector3 spawnMin = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 1.1f, 1.0f));
            Vector3 spawnMax = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1.1f, 1.0f));
            counttext.text = Map.CurrentMap.ClampedCurrentStage.MoveLimit + "";
            count = Map.CurrentMap.ClampedCurrentStage.MoveLimit;
            MainManager.Instance.SetTitleAndHint(Map.CurrentMap.Name + " " + Map.CurrentMap.ClampedCurrentStage.Index + LocalizeManager.instance.GetString(77), LocalizeManager.instance.GetString(80) + Map.CurrentMap.ClampedCurrentStage.MoveLimit + LocalizeManager.instance.GetString(81));
            // BlockCounts[i] is how many blocks pool i supplies, one every 0.005 seconds.
            for (int i = 0; i < Map.CurrentMap.ClampedCurrentStage.BlockCounts.Length; i++) {
                for (int j = 0; j < Map.CurrentMap.ClampedCurrentStage.BlockCounts[i]; j++) {
                    Block block = ObjectPoolManager.Instance.blockPoolList[i].PopObject() as Block;
                    block.Gen(new Vector3(UnityEngine.Random.Range(spawnMin.x, spawnMax.x), spawnMin.y, 0));
                    yield return new WaitForSeconds(0.005f);
                }
            }
    }
}
