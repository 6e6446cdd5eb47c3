/*
 * Runs one challenge round. Start spawns the boss from LevelRecord settings and seeds Score with
 * its total max health, GameStart launches the block-spawning coroutines, and Clear or Fail end
 * the round. The Score and Progress setters also refresh their text and play animations, so
 * assigning the backing fields directly skips that. A burst coroutine and one timed coroutine per
 * positive spawn cycle all increment spawnCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainChallengeManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake; any later instance leaves it pointing at the first.
    /// </summary>
    static MainChallengeManager instance;

    [SerializeField]
    Boss[] bossArray;
    Boss thisBoss;
    int curCount;
    int spawnCount;

    [SerializeField]
    Text counttext;
    [SerializeField]
    Animator countAnim;

    long curScore;
    public Text scoretext;

    Coroutine boxManyGenCoroutine;
    public List<Boss> bossList = new List<Boss>();
    public long Score
    {
        get
        {
            return curScore;
        }
        set
        {
            curScore = value;
            // A negative assignment is clamped to 0 and clears the round; a value of exactly 0
            // does not.
            if (curScore < 0)
            {
                curScore = 0;
                Clear();
            }
            scoretext.text = curScore.ToString("N0");
            countAnim.Play("hit");

        }
    }
    public int Progress
    {
        get
        {
            return curCount;
        }
        set
        {
            curCount = value;
            counttext.text = " " + curCount + " / " + LevelRecord.CurrentBoxLimit;

            // At the limit, Danger restarts from its first frame, and below it Normal does; above
            // the limit neither is played, so whichever last played keeps running.
            if (curCount == LevelRecord.CurrentBoxLimit)
            {
                GetComponent<Animator>().Play("Danger", 0, 0);
            }
            else if (curCount < LevelRecord.CurrentBoxLimit)
            {
                GetComponent<Animator>().Play("Normal", 0, 0);
            }
        }
    }

    public int SpawnedCount
    {
        get
        {
            return spawnCount;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public static MainChallengeManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void GameStart()
    {
        MainManager.Instance.GameStart();

        boxManyGenCoroutine = StartCoroutine(IeBoxManyGen());
        // Slot i of CurrentSpawnCycles feeds block pool i; a zero or negative cycle starts no
        // coroutine for that slot.
        for (int i = 0; i < LevelRecord.CurrentSpawnCycles.Length; i++)
        {
            int cycle = LevelRecord.CurrentSpawnCycles[i];
            if (cycle > 0)
            {
                StartCoroutine(IeBoxGen(i, cycle));
            }
        }

    }
    // Use this for initialization
    void Start()
    {
        Camera.main.backgroundColor = Color.gray;
        // Viewport y 1.2 lies above the top edge, so the boss is created out of view.
        Vector3 bossGenPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1.2f, 1));
        thisBoss = Instantiate(bossArray[LevelRecord.CurrentBossIndex]);
        thisBoss.Gen(bossGenPos, LevelRecord.CurrentBossHp);
        // Assigning through the property also updates scoretext and plays the hit animation once.
        Score = thisBoss.TotalMaxHealth;
        // Sets the field directly, so counttext is not updated here.
        curCount = 0;
        MainManager.Instance.SetTitleAndHint(LocalizeManager.instance.GetString(3) + " " + LevelRecord.CurrentChallengeLevel + LocalizeManager.instance.GetString(77), LocalizeManager.instance.GetString(88) + " " + LevelRecord.CurrentBoxLimit + LocalizeManager.instance.GetString(89));

    }

    IEnumerator IeBoxManyGen()
    {
        while (true)
        {
            // Spawn line spans 10% to 90% of viewport width at y 1.1, just above the top edge; it
            // is recomputed each loop.
            Vector3 gameRange1 = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 1.1f, 1));
            Vector3 gameRange2 = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1.1f, 1));

            // Each burst pops 20 blocks from pool 0, 0.1 s apart, about 2 s in all, then waits 10
            // s.
            for (int i = 0; i < 20; i++)
            {
                Block block;
                block = ObjectPoolManager.Instance.blockPoolList[0].PopObject() as Block;

                block.Gen(new Vector3(Random.Range(gameRange1.x, gameRange2.x), gameRange1.y, 0));

                spawnCount++;
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(10f);
        }
    }

    /// <summary>
    /// bIndex picks the block pool matching the spawn cycle's slot; gen_cycle is the wait in seconds before
    /// each spawn.
    /// </summary>
    IEnumerator IeBoxGen(int bIndex, int gen_cycle)
    {
        while (true)
        {
            // The wait comes first, so a slot with cycle 3 drops its first block 3 s after
            // GameStart.
            yield return new WaitForSeconds(gen_cycle);

            Vector3 gameRange1 = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 1.1f, 1));
            Vector3 gameRange2 = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1.1f, 1));

            Block block;
            block = ObjectPoolManager.Instance.blockPoolList[bIndex].PopObject() as Block;

            block.Gen(new Vector3(Random.Range(gameRange1.x, gameRange2.x), gameRange1.y, 0));

            spawnCount++;
        }
    }

    private void GameEnd()
    {
        // Stops every spawner, freezes this object's Animator in its current state, then pushes
        // each boss in bossList.
        StopCoroutine(boxManyGenCoroutine);
        StopAllCoroutines();
        GetComponent<Animator>().enabled = false;

        for (int i = 0; i < bossList.Count; i++)
        {
            bossList[i].Push();
        }
    }

    public void Clear()
    {
        GameEnd();
        MainManager.Instance.ChallengeClear();
    }

    public void Fail()
    {
        GameEnd();
        MainManager.Instance.ChallengeFail();
    }
}
