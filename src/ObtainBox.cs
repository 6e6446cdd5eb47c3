/*
 * Drives one slot of a box-opening screen: it reads the ChallengeBox at its configured index and
 * shows one of four panels (empty, ready, opening, opened) for that box's status. Clicking a ready
 * box starts opening unless mask storage is full. While opening, a coroutine refreshes the
 * countdown once per real second and redraws the panel when the status becomes OPENED. Paying cash
 * skips ahead to claiming, which grants rewards, hands the box to ObtainMaskManager, removes it
 * and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;

public class ObtainBox : MonoBehaviour
{
    /// <summary>
    /// Slot number passed to ChallengeBox.GetAt; every refresh and the info button look the box up
    /// by it.
    /// </summary>
    [SerializeField] private int index;

    [SerializeField] private GameObject empty;

    [SerializeField] private GameObject ready;
    [SerializeField] private Image readyIcon;
    [SerializeField] private Text readyBoxName;
    [SerializeField] private Text readyTime;

    [SerializeField] private GameObject opening;
    [SerializeField] private Image openingIcon;
    [SerializeField] private Text openingCash;
    [SerializeField] private Text openingTime;

    [SerializeField] private GameObject opened;
    [SerializeField] private Image openedIcon;

    [SerializeField] private GameObject btnInfo;

    /// <summary>
    /// Cached by UpdateState, which Start runs first; the click handlers and the countdown use this
    /// copy rather than fetching it again.
    /// </summary>
    private ChallengeBox box;

    private void Start()
    {
        UpdateState();
    }

    protected void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    private void UpdateState()
    {
        box = ChallengeBox.GetAt(index);

        // Hide every panel first so only the one chosen below stays visible.
        empty.SetActive(false);
        ready.SetActive(false);
        opening.SetActive(false);
        opened.SetActive(false);

        switch (box.Status)
        {
            case BoxStatus.EMPTY:
                empty.SetActive(true);
                // Only this case touches btnInfo, so the other states leave it as it was.
                btnInfo.SetActive(false);
                break;
            case BoxStatus.READY:
                ready.SetActive(true);
                readyBoxName.text = box.GradeData.Name + "\nLv." + box.ChallengeLevel;
                // The ready panel shows the remaining time once; no coroutine ticks it.
                int passSecond = box.RemainingTime;
                readyTime.text = timeToString(passSecond);
                readyIcon.sprite = box.GradeData.Icon;
                break;
            case BoxStatus.OPENING:
                opening.SetActive(true);
                openingIcon.sprite = box.GradeData.Icon;
                StartCoroutine(CountDown());
                break;
            case BoxStatus.OPENED:
                openedIcon.sprite = box.GradeData.Icon;
                opened.SetActive(true);
                break;
        }
    }

    public void OnClickInfo()
    {
        GameManager.Instance.Alert(ChallengeBox.GetAt(index).LevelInfo);
    }

    /// <summary>
    /// Refuses to start opening while owned masks are at or above the cap, then redraws the panel
    /// and saves the new state.
    /// </summary>
    public void OnClickWhenReady()
    {
        if (Mask.OwnedCount >= Mask.MaxCount)
        {
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(44));
            return;
        }

        GameManager.Instance.audioClick.Play();
        box.OpenStart();
        // Re-reads the status so the opening panel appears and its countdown starts.
        UpdateState();
        GameManager.Instance.SaveObtainMaskAndBox();
    }

    public void OnClickWhenOpening()
    {
        // The skip cost is the box's TimeTier, and the countdown displays the same value.
        int cost = box.TimeTier;
        if (GameManager.Instance.RemainCash >= cost)
        {
            GameManager.Instance.audioClick.Play();
            GameManager.Instance.RemainCash -= cost;
            // After paying, reuses the claim path, so skipping grants the same rewards as waiting.
            OnClickWhenOpened();
        }
        else
        {
            GameManager.Instance.audioCancel.Play();
            GameManager.Instance.Alert(LocalizeManager.instance.GetString(33));
        }
    }
    public void OnClickWhenOpened()
    {
        // Stops the countdown before the box is removed.
        StopAllCoroutines();
        GameManager.Instance.audioClick.Play();
        GameManager.Instance.Coin += box.RewardCoin;
        GameManager.Instance.RemainCash += box.RewardCash;
        GameManager.Instance.CurrentExp += box.RewardExp;
        ObtainMaskManager.Instance.Open(box, false);
        box.Remove();
        GameManager.Instance.SaveObtainMaskAndBox();
    }

    private IEnumerator CountDown()
    {
        // The countdown uses a local copy of the remaining time. It decrements once per tick, and
        // box.RemainingTime is not read again.
        int passSecond = box.RemainingTime;
        while (true)
        {
            openingTime.text = timeToString(passSecond--);
            openingCash.text = box.TimeTier.ToString("N0");

            // The label updates first; once the box reports OPENED, UpdateState swaps in the
            // opened panel.
            if (box.Status == BoxStatus.OPENED)
            {
                UpdateState();
                StopAllCoroutines();
                yield break;
            }

            yield return new WaitForSecondsRealtime(1.0f);
        }
    }

    private string timeToString(int passSecond)
    {
        // For example, 3725 gives hour 1, min 2, sec 5 and shows hours and minutes only; 125 shows
        // minutes and seconds; 45 shows seconds alone. Each number is followed by a localized
        // string.
        int hour = passSecond / 3600;
        int min = (passSecond % 3600) / 60;
        int sec = passSecond % 60;

        StringBuilder builder = new StringBuilder();

        if (hour > 0)
        {
            builder.Append(hour);
            builder.Append(LocalizeManager.instance.GetString(45) + " ");

            builder.Append(min);
            builder.Append(LocalizeManager.instance.GetString(46));
        }
        else if (min > 0)
        {
            builder.Append(min);
            builder.Append(LocalizeManager.instance.GetString(46) + " ");

            builder.Append(sec);
            builder.Append(LocalizeManager.instance.GetString(23));
        }
        else
        {
            builder.Append(sec);
            builder.Append(LocalizeManager.instance.GetString(23));
        }

        return builder.ToString();
    }
}
