/*
 * Runs one story stage in which pooled blocks are spawned just above the visible top of the screen
 * while a door block sits near the lower left. Start places the door block and shows the stage
 * title and hint; GameStart launches a repeating burst spawner plus one timed spawner for each
 * nonzero entry in the stage's block counts. All of these read the current map's clamped stage.
 * Count updates the on-screen tally and the animator state against the stage's box limit, and Fail
 * or StageClear report to the main manager before stopping every spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BreakDoorBoxManager : MonoBehaviour
{
    /// <summary>
    /// Awake stores only the first instance, so later copies leave it unchanged.
    /// </summary>
    private static BreakDoorBoxManager instance;
    DoorBlock doorBlock;
    int count = 0;
    int spawnedCount;
    [SerializeField] Text counttext;
    Coroutine boxManyGenCoroutine;
    [SerializeField] GameObject hintDoor;
    public static BreakDoorBoxManager Instance
    {
        get { return instance; }
    }
    public int Count
    {
        get { return count; }
        set {
            count = value;
            counttext.text = " " + count + " / " + Map.CurrentMap.ClampedCurrentStage.BoxCountForLevel;

            // At exactly the limit the "Danger" state plays and below it "Normal" restarts; above
            // it nothing changes. With a limit of 5, count 5 plays Danger and count 6 keeps the
            // current state.
            if (count == Map.CurrentMap.ClampedCurrentStage.BoxCountForLevel)
            {
                GetComponent<Animator>().Play("Danger", 0, 0);
            }
            else if(count < Map.CurrentMap.ClampedCurrentStage.BoxCountForLevel)
            {
                GetComponent<Animator>().Play("Normal", 0, 0);
            }
        }
    }
    void Awake()
    {
        if (instance == null)
            instance = this;
    }
	void Start ( )
	{
        Camera.main.backgroundColor = Map.CurrentMap.Color;
        // Viewport point (0.063, 0.2) is near the lower left, one unit in front of the camera.
        Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(0.063f, 0.2f, 1));
        doorBlock = ObjectPoolManager.Instance.blockDoorPool.PopObject() as DoorBlock;
        doorBlock.Gen(pos);
        count = 0;

        MainManager.Instance.SetTitleAndHint(Map.CurrentMap.Name + " " + Map.CurrentMap.ClampedCurrentStage.Index + LocalizeManager.instance.GetString(77), LocalizeManager.instance.GetString(82) + " " + Map.CurrentMap.ClampedCurrentStage.BoxCountForLevel + LocalizeManager.instance.GetString(83));
    }
    public void Fail ( )
    {
        MainManager.Instance.StoryFail();
        GameEnd();
    }
    public void StageClear ( )
    {
        MainManager.Instance.StoryClear();
        GameEnd();
    }
    public void GameStart ( )
    {
        MainManager.Instance.GameStart();
        boxManyGenCoroutine = StartCoroutine(IeBoxManyGen());

        hintDoor.SetActive(true);
        for ( int i = 0; i < Map.CurrentMap.ClampedCurrentStage.BlockCounts.Length; ++i )
        {
            int blockCount = Map.CurrentMap.ClampedCurrentStage.BlockCounts[i];
            if ( blockCount > 0 )
            {
                StartCoroutine (IeBoxGen ( i, blockCount ));
            }
        }
    }
    void GameEnd()
    {
        StopCoroutine(boxManyGenCoroutine);
        // This also stops the per-pool IeBoxGen coroutines, which have no stored handles.
        StopAllCoroutines();
        this.GetComponent<Animator>().enabled = false;
    }
    IEnumerator IeBoxManyGen()
    {
        while (true)
        {
            // Viewport y 1.1 lies above the top edge, and x is picked between 10% and 90% of the
            // width.
            Vector3 startPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 1.1f, 1));
            Vector3 endPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1.1f, 1));
            Block spawnedBlock ;
            // Each burst takes 20 blocks from pool 0 at 0.1 second intervals, about 2 seconds,
            // then pauses 10 seconds, so one cycle lasts about 12 seconds.
            for ( int index = 0; index < 20; ++index )
            {
                spawnedBlock = ObjectPoolManager.Instance.blockPoolList[0].PopObject() as Block;
                spawnedBlock.Gen(new Vector3(Random.Range(startPosition.x, endPosition.x), startPosition.y, 0));
                spawnedCount++;
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(10f);
        }
    }
    IEnumerator IeBoxGen (int poolIndex, int blockCount )
    {
        while (true)
        {
            // The block count doubles as the spawn interval in seconds, so an entry of 3 spawns
            // one block from that pool every 3 seconds until GameEnd.
            yield return new WaitForSeconds(blockCount);
            Vector3 startPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 1.1f, 1));
            Vector3 endPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1.1f, 1));
            Block spawnedBlock = ObjectPoolManager.Instance.blockPoolList[poolIndex].PopObject() as Block;
            spawnedBlock.Gen(new Vector3(Random.Range(startPosition.x, endPosition.x), startPosition.y, 0));
            spawnedCount++;
        }
    }
}
