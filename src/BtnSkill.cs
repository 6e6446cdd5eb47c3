/*
 * Turns touches on a skill button into calls on MainManager. A button without a skill starts
 * normal attack on touch down and ends it on touch up. A button with a skill uses that skill, then
 * runs a cooldown coroutine that shows a shrinking bar and turns off the collider until it
 * finishes. Touches are ignored while MainManager.isReady is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BtnSkill : BtnBase {

    #region Member Variable
    public SpriteRenderer inner;
    [SerializeField]
    GameObject cooldown, cooldown_in;
    Skill skill;
    #endregion

    #region Property

    /// <summary>
    /// Static, so every button shares it: the most recently pressed skill button whose skill Id is
    /// not 1.
    /// </summary>
    public static BtnSkill lastSkill = null;
    public float cooldownTime = 0;
    #endregion

    #region Public and Internal Method

    public void Init(Skill newSkill) {
        skill = newSkill;
        // Null hides the button. A button whose Init is never called also keeps a null skill, and
        // that button acts as the normal attack button.
        if (skill == null) {
            gameObject.SetActive(false);
            return;
        }

        inner.sprite = skill.Icon;
    }

    #endregion

    #region Public Method

    public override void OnTouchDown() {
        if (MainManager.Instance.isReady) {
            return;
        }

        GameManager.Instance.Vibrate();
        if (skill == null) {
            MainManager.Instance.NormalAttackStart();
        } else if (!MainManager.Instance.isSKillWait) {
            if (skill.Id != 1) {
                lastSkill = this;
            }

            MainManager.Instance.UseSkill(skill);
            StartCoroutine(Cooldown());
        }

        base.OnTouchDown();
    }

    public override void OnTouchUp() {
        if (MainManager.Instance.isReady) {
            return;
        }

        if (skill == null) {
            MainManager.Instance.NormalAttackEnd();
        } else if (skill.Id == 10) {
            MainManager.Instance.OnepunKeyup();
        }
        base.OnTouchUp();
    }

    #endregion

    #region IEnumerator Method

    IEnumerator Cooldown() {
        // There are 100 steps of Cooldown/100 seconds each, so the whole cooldown takes about
        // skill.Cooldown seconds. For example, a Cooldown of 5 gives 0.05 s per step.
        float delay = skill.Cooldown / 100f;
        cooldown.gameObject.SetActive(true);
        // The collider stays off until the loop ends and is turned back on only after it.
        GetComponent<BoxCollider2D>().enabled = false;
        cooldownTime = 0;
        while (cooldownTime < 100) {
            // The bar height drops from 1 at step 0 to 0.01 at step 99, and then the bar is
            // hidden.
            cooldown_in.transform.localScale = new Vector3(1, 1 - cooldownTime / 100, 1);
            yield return new WaitForSeconds(delay);
            cooldownTime += 1;
        }
        cooldown.gameObject.SetActive(false);
        GetComponent<BoxCollider2D>().enabled = true;
    }
    #endregion
}
