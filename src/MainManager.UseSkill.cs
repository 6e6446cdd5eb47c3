/*
 * Turns a chosen skill into its effect on the player character: UseSkill picks by skill.Id which
 * animator states, effect objects and coroutines to start, and MoveStart sets the body's
 * horizontal speed, both doing nothing while isReady is true. Awake makes the first MainManager
 * the shared instance and caches the components these methods use, and a later copy destroys
 * itself. Skills that run over time keep their coroutine in a field, so a recast stops the old one
 * first. DeathMark and DeathMarkDoor read the facing that MoveStart keeps in the character's scale
 * to choose which side's boxes and doors are marked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MainManager : MonoBehaviour
{
    public void UseSkill(Skill skill)
    {
        if (isReady)
            return;

        // CharacterAnimator.Play(name, 0, 0) starts a state on layer 0 from its first frame, so a
        // recast restarts it instead of continuing; an Id with no case here does nothing.
        switch (skill.Id)
        {
            case 0:
                CharacterAnimator.Play("downattack", 0, 0);
                SkillWaitStart();
                break;
            case 1:
                // The last skill's cooldownTime moves by Rate times 100, cut toward zero by the
                // int cast: Rate 0.5 adds 50 and Rate -0.257 subtracts 25; with no last skill
                // nothing changes.
                if (BtnSkill.lastSkill != null)
                    BtnSkill.lastSkill.cooldownTime += (int)(skill.Rate * 100f);     //+: 쿨타임 증가, -: 쿨타임 감소시
                CharacterAnimator.Play("dash", 0, 0);
                SkillWaitStart();
                break;
            case 2:
                CharacterAnimator.Play("adogen", 0, 0);
                SkillWaitStart();
                break;
            case 3:
                split.Play("split", 0, 0);
                // The animator's attack_rate becomes this skill's Rate plus the current attack
                // speed, so Rate 0.5 with speed 1.2 sets 1.7.
                CharacterAnimator.SetFloat("attack_rate", skill.Rate + DataPoint.CurrentAttackSpeed);
                // The running coroutine is stopped first, so a recast restarts its timing instead
                // of leaving two running; golem, blackhole, onepun and firewalk are handled the
                // same way.
                if (splitRoutine != null)
                    StopCoroutine(splitRoutine);
                splitRoutine = StartCoroutine(IAttackTrans());
                break;
            case 4:
                SkillWaitStart();
                CharacterAnimator.Play("tornado", 0, 0);
                break;
            case 5:
                SkillWaitStart();
                CharacterAnimator.Play("deathmark", 0, 0);
                break;
            case 6:
                daggerstorm.transform.position = new Vector3(charactor.transform.position.x, daggerstorm.transform.position.y, 0);
                daggerstorm.Play("dagger", 0, 0);
                CharacterAnimator.Play("daggerstorm", 0, 0);
                break;
            case 7:
                CharacterAnimator.Play("magic", 0, 0);
                skillRift.Play("rift");
                break;
            case 8:
                split.Play("split", 0, 0);
                CharacterAnimator.SetBool("golem", true);
                if (golemRoutine != null)
                    StopCoroutine(golemRoutine);
                golemRoutine = StartCoroutine(IGolemEnd());
                golemIdle.SetActive(true);
                break;
            case 9:
                CharacterAnimator.Play("magic", 0, 0);
                if (blackholeRoutine != null)
                    StopCoroutine(blackholeRoutine);
                blackholeRoutine = StartCoroutine(IBlackhole());
                blackhole.SetActive(true);
                break;
            case 10:
                CharacterAnimator.Play("onepun", 0, 0);
                onepunStartTime = Time.time;
                SkillWaitStart();
                if (onepunRoutine != null)
                    StopCoroutine(onepunRoutine);
                onepunRoutine = StartCoroutine(IOnepun());
                break;
            case 11:
                CharacterAnimator.Play("laser", 0, 0);
                SkillWaitStart();
                break;
            case 12:
                SkillWaitStart();
                CharacterAnimator.Play("boom", 0, 0);
                break;
            case 13:
                CharacterAnimator.Play("magic", 0, 0);
                poisonCloud.StartPoisionCloud();
                break;
            case 14:
                SkillWaitStart();
                CharacterAnimator.Play("Baldo", 0, 0);
                break;
            case 15:    //불걸음
                split.Play("split", 0, 0);
                if (firewalkRoutine != null)
                    StopCoroutine(firewalkRoutine);
                firewalkRoutine = StartCoroutine(IFirewalkEnd());
                break;
            case 16:
                CharacterAnimator.Play("magic", 0, 0);
                // The object is activated before Play because an Animator on an inactive object
                // does not play.
                hellHoundObj.gameObject.SetActive(true);
                hellHoundObj.Play("ImugiStart", 0, 0);
                break;
        }
    }
    public void SetTitleAndHint(string title, string desc)
    {
        uiStartTitle.text = title;
        uiTitle.text = title;
        uiStartText.text = desc;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            FragmentGenerator = GetComponentInChildren<GenFragment>();
            charactor = GetComponentInChildren<Char>();
            CharacterBody = GetComponentInChildren<Rigidbody2D>();
            Attacks = GetComponentsInChildren<Attack>();
            TouchedTransforms = new List<Transform>();
            TouchFingerIds = new List<int>();
            CharacterAnimator = GetComponent<Animator>();
            // The shared header canvas is hidden and timeScale is set to 1, so this scene starts
            // at normal speed whatever value was left before.
            GameManager.Instance.headerCanvas.SetActive(false);
            Time.timeScale = 1.0f;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
    /// <summary>
    /// 이동 조작 메서드
    /// </summary>  
    public void MoveStart(int direction)
    {
        if (isReady)
            return;

        // Facing is stored in the sign of the scale: direction 1 gives x -1 and direction -1 gives
        // x 1; DeathMark and DeathMarkDoor read it back.
        charactor.transform.localScale = new Vector3(-direction, 1f, 1f);

        Mask mask = Mask.UsedMask();
        float boost = 1.0f;
        if (mask != null)
            boost = mask.MoveSpeed;

        // Velocity is replaced, not added to, and Vector2.right leaves y at 0: direction -1,
        // moveSpeed 5 and boost 1.2 give (-6, 0).
        CharacterBody.velocity = Vector2.right * direction * moveSpeed * boost;
    }

    private void tornadoStart()
    {
        // Each call adds a new tornado at the character's x and y with z 0; none of them is kept
        // here.
        Tornado newTornado = Instantiate(tornado);
        newTornado.transform.position = new Vector3(charactor.transform.position.x, charactor.transform.position.y, 0);
    }

    private void BoomStart()
    {
        // One rain at a time: a new start replaces the one that falls.
        if (boomRoutine != null)
            StopCoroutine(boomRoutine);
        boomRoutine = StartCoroutine(IGenBoom());
    }

    private void DeathMarkDoor()
    {
        // Doors follow the same side rule as boxes; DeathMark calls this after marking its boxes.
        GameObject[] objArr = GameObject.FindGameObjectsWithTag("door");

        bool chkside = false;

        if (charactor.transform.localScale.x > 0)
            chkside = true;

        for (int j = 0; j < objArr.Length; j++)
        {
            if (chkside)
            {
                if (objArr[j].transform.position.x < charactor.transform.position.x)
                    objArr[j].GetComponent<Damaged>().CreateDeathMark();
            }
            else
            {
                if (objArr[j].transform.position.x > charactor.transform.position.x)
                    objArr[j].GetComponent<Damaged>().CreateDeathMark();
            }
        }
    }

    private void DeathMark()
    {
        // Each tagged object needs a Damaged component, since GetComponent would give null and the
        // call on it would throw.
        GameObject[] objArr = GameObject.FindGameObjectsWithTag("box");

        bool chkside = false;

        // A positive scale x means MoveStart last had direction -1, so marks go to boxes left of
        // the character, otherwise to those right of it; a box at exactly the same x gets none.
        if (charactor.transform.localScale.x > 0)
            chkside = true;

        for (int j = 0; j < objArr.Length; j++)
        {
            if (chkside)
            {
                if (objArr[j].transform.position.x < charactor.transform.position.x)
                    objArr[j].GetComponent<Damaged>().CreateDeathMark();
            }
            else
            {
                if (objArr[j].transform.position.x > charactor.transform.position.x)
                    objArr[j].GetComponent<Damaged>().CreateDeathMark();
            }
        }
        DeathMarkDoor();
    }
}
