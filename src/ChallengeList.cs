/*
 * A swiper entry for one challenge level: its text is white only for the best level reached, it
 * grows toward full size when selected and shrinks when not, and going to it hands its index to
 * the challenge manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeList : SwiperListBase
{
    RectTransform rt;
    Text txt;
    static Color blackAlpha = new Color(0, 0, 0, 0.15f);

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        txt = GetComponent<Text>();
    }

    public override void Init(int a)
    {
        base.Init(a);
        // Only the entry whose number equals LevelRecord.BestChallengeLevel is white; every other
        // entry is black.
        if (LevelRecord.BestChallengeLevel == a)
            txt.color = Color.white;
        else
            txt.color = Color.black;
    }

    public override void Select()
    {
        // While selected, the text ignores raycasts, so taps land only on unselected entries;
        // Unselect turns hits back on.
        txt.raycastTarget = false;
        base.Select();
    }
    public override void Unselect()
    {
        txt.raycastTarget = true;
        base.Unselect();
    }
    void Update()
    {
        // Each frame closes 30% of the gap, e.g. 0.33 becomes about 0.53 toward 1.
        if (Selected)
            transform.localScale = Vector3.one * Mathf.Lerp(transform.localScale.x, 1f, 0.3f);
        else
            transform.localScale = Vector3.one * Mathf.Lerp(transform.localScale.x, 0.33f, 0.3f);
    }
    public override void GoToPoint()
    {
        ChallengeManager.Instance.Go(Index);
    }
}
