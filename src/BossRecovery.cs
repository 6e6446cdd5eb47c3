/*
 * Periodically plays the boss's "heal" animation, and Heal restores a fixed fraction of max health
 * through OnDamaged.
 */
using UnityEngine;
using System.Collections;

public class BossRecovery : MonoBehaviour
{
    [SerializeField]
    private float recoveryRate = 0.1f; // 재생 정도 , 0~1
    [SerializeField]
    private float recoveryDelay = 8f;
    private Boss boss;
    private Animator bossAnimator;

    private void Awake()
    {
        boss = GetComponent<Boss>();
        bossAnimator = GetComponent<Animator>();
    }

    void Start()
    {
        StartCoroutine(IeGen());
    }

    void Heal()
    {
        long increaseHealth = (long)(boss.MaxHealth * recoveryRate);

        // If healing would reach max health there is no partial top-up; with max 1000, rate 0.1
        // and health 950, 950 + 100 >= 1000, so "init" is replayed instead.
        if (boss.Health + increaseHealth >= boss.MaxHealth)
        {
            bossAnimator.Play("init", 0, 0f);
            return;
        }

        // Passing negative damage raises health.
        boss.OnDamaged(-increaseHealth);
    }

    IEnumerator IeGen()
    {
        while (true)
        {
            // The delay also comes before the first heal.
            yield return new WaitForSeconds(recoveryDelay);
            bossAnimator.Play("heal", 0, 0f);
        }
    }
}
