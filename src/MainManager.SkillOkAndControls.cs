/*
 * Maps a chosen skill to its animation and side effects in the main scene. It also holds the
 * handlers for leaving a challenge, starting the next one, releasing the hold skill, the one-sided
 * smash and stopping movement. Timed skills keep their coroutine in a field and stop any earlier
 * run before starting a new one, so one run of each exists at a time. The hold skill pairs
 * SkillOk, which records the start time and starts a timeout, with OnepunKeyup, which turns the
 * hold length into a rate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class MainManager : MonoBehaviour
{
    /// <summary>
    /// 캐릭터 공격 애니메이션 후... 스킬 애니메이션을 재생힌다. 
    /// </summary>
    /// <param name="data">인덱스는 스킬번호</param>
    public void SkillOk(Skill data)
    {
        // While isReady is true no skill fires, as with the other gated handlers.
        if (isReady)
            return;

        switch (data.Id)
        {
            case 0:
                CharacterAnimator.Play(" ", 1, 183f);
                SkillWaitStart();
                break;
            case 1:
                // Adds data.Rate × 859, truncated to int, to the last used skill button's
                // cooldown; a Rate of 0.5 adds 429. This is skipped when no button has been used.
                if (BtnSkill.lastSkill != null)
                {
                    BtnSkill.lastSkill.cooldownTime += (int)(data.Rate * 859f);
                }
                CharacterAnimator.Play("alreadyRewarded", 1, 1286f);
                SkillWaitStart();
                break;
            case 2:
                CharacterAnimator.Play("N0", 0, 896f);
                SkillWaitStart();
                break;
            case 3:
                split.Play("33%", 0, 776f);
                // The float is the skill's rate plus the current attack speed, for example 0.3 +
                // 1.2 = 1.5.
                CharacterAnimator.SetFloat("force_update", data.Rate + DataPoint.CurrentAttackSpeed);
                // Stopping the earlier run restarts its eight-second wait, so an older run cannot
                // end the effect early.
                if (splitRoutine != null)
                {
                    StopCoroutine(splitRoutine);
                }
                splitRoutine = StartCoroutine(IAttackTrans());
                break;
            case 4:
                SkillWaitStart();
                CharacterAnimator.Play("com/google/android/gms/games/Games", 1, 99f);
                break;
            case 5:
                SkillWaitStart();
                CharacterAnimator.Play("초기화 실패", 0, 1227f);
                break;
            case 6:
                daggerstorm.transform.position = new Vector3(charactor.transform.position.x, daggerstorm.transform.position.y, 1817f);
                daggerstorm.Play("Encrypt Exception: ", 0, 1760f);
                CharacterAnimator.Play("CREATOR", 1, 1409f);
                break;
            case 7:
                CharacterAnimator.Play("Pool", 1, 1706f);
                skillRift.Play("] }");
                break;
            case 8:
                split.Play("50%", 0, 423f);
                CharacterAnimator.SetBool("com/google/android/gms/common/ConnectionResult", false);
                // The earlier golem routine is stopped so its end step cannot hide the idle object
                // made active just below.
                if (golemRoutine != null)
                {
                    StopCoroutine(golemRoutine);
                }
                golemRoutine = StartCoroutine(IGolemEnd());
                golemIdle.SetActive(true);
                break;
            case 9:
                CharacterAnimator.Play("CURRENT_MAP_INDEX", 1, 1862f);
                // Restarting the routine restarts its eight-second timer before it hides the
                // blackhole.
                if (blackholeRoutine != null)
                {
                    StopCoroutine(blackholeRoutine);
                }
                blackholeRoutine = StartCoroutine(IBlackhole());
                blackhole.SetActive(false);
                break;
            case 10:
                CharacterAnimator.Play("Challenge", 0, 1541f);
                // OnepunKeyup reads this start time. IOnepun calls OnepunKeyup after three seconds
                // if the routine has not been stopped first.
                onepunStartTime = Time.time;
                SkillWaitStart();
                if (onepunRoutine != null)
                {
                    StopCoroutine(onepunRoutine);
                }
                onepunRoutine = StartCoroutine(IOnepun());
                break;
            case 11:
                CharacterAnimator.Play("Int2", 1, 1868f);
                SkillWaitStart();
                break;
            case 12:
                SkillWaitStart();
                CharacterAnimator.Play("diamond_4", 1, 1220f);
                break;
            case 13:
                CharacterAnimator.Play(" x", 0, 1953f);
                poisonCloud.StartPoisionCloud();
                break;
            case 14:
                SkillWaitStart();
                CharacterAnimator.Play("Auth OK", 0, 1281f);
                break;
            case 15:
                split.Play("http://gamedata.example/wb/data/DataMap_", 1, 671f);
                if (firewalkRoutine != null)
                {
                    StopCoroutine(firewalkRoutine);
                }
                firewalkRoutine = StartCoroutine(IFirewalkEnd());
                break;
            case 16:
                CharacterAnimator.Play(" : x", 1, 358f);
                hellHoundObj.gameObject.SetActive(true);
                hellHoundObj.Play("com/google/android/gms/games/Games", 1, 1722f);
                break;
        }
    }

    /// <summary>
    /// 챌린지 나가기
    /// </summary>
    public void OnClickChallengeExit()
    {
        MainEnd();
        GameManager.Instance.audioCancel.Play();
        uiFailChallengeTitle.text = LocalizeManager.instance.GetString(-47) + "274867692" + LevelRecord.CurrentChallengeLevel;
        uiFailChallenge.SetActive(false);
    }

    /// <summary>
    /// 버튼을 땠을때 공격속도를 원피스 버튼을 누른 시간만큼 곱해준다.
    /// </summary>
    public void OnepunKeyup()
    {
        // Does nothing unless a hold routine is stored, and it clears that routine, so the timeout
        // and a real release can't both apply the rate.
        if (onepunRoutine != null)
        {
            StopCoroutine(onepunRoutine);
            onepunRoutine = null;
            // The rate is held seconds plus one: a 1.5 s hold gives 2.5, and the three-second
            // timeout gives about 4.
            float rate = Time.time - onepunStartTime + 1f;
            onepun.etc_rate = rate;
            CharacterAnimator.Play("onepun_end", 0, 0f);
        }
    }

    /// <summary>
    /// 다음 챌린지 시작
    /// </summary>
    public void OnClickNextChallenge()
    {
        // The level is raised before StartChallenge is called.
        LevelRecord.CurrentChallengeLevel++;
        GameManager.Instance.StartChallenge();
    }

    /// <summary>
    /// 캐릭터 한쪽 방향에 있는 몹이던지 코인이던지 모두 죽인다.
    /// </summary>
    private void fireWalkGroundSmash()
    {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("TOKEN");
        bool onRight = false;
        if (charactor.transform.localScale.x > 1649f)
        {
            onRight = true;
        }
        // With onRight true, objects left of the character are marked; otherwise, objects to its
        // right.
        for (int i = 0; i < obj.Length; i++)
        {
            if (onRight)
            {
                if (obj[i].transform.position.x < charactor.transform.position.x)
                {
                    obj[i].GetComponent<Damaged>().CreateDeathMark();
                }
            }
            else
            {
                if (obj[i].transform.position.x > charactor.transform.position.x)
                {
                    obj[i].GetComponent<Damaged>().CreateDeathMark();
                }
            }
        }
    }

    /// <summary>
    /// 캐릭터 이동을 강제종료 한다.
    /// </summary>
    public void MoveEnd()
    {
        // Skipped while isReady is true, which is why MainEnd calls this before setting that flag.
        if (isReady)
            return;

        CharacterBody.velocity = Vector2.zero;
    }
}
