/*
 * Shows one mask as an entry in a swiper list: its icon, name, upgrade level, grade and whether it
 * is the mask in use. Init(ID) must run first because it loads the mask data the other members
 * read. While selected, the entry eases toward full scale, and otherwise toward 0.6.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MaskList : SwiperListBase
{
    RectTransform t;

    [SerializeField] private Text levelText;
    [SerializeField] private GameObject useMark;
    [SerializeField] private Image skillIcon;
    [SerializeField] private Text grade;
    
    Vector2 StartScale;
    Vector2 selectScale;

    public Mask data;

    int SelfID;

    private void Awake()
    {
        t = GetComponent<RectTransform>();

        StartScale = new Vector2(0.6f, 0.6f);
        selectScale = new Vector2(1f, 1f);
    }

    private void Update()
    {
        if (Selected)
        {
            // Each frame closes 20% of the remaining gap, so the easing speed depends on frame
            // rate.
            transform.localScale = Vector2.Lerp(transform.localScale, selectScale, 0.2f);
        }
        else
        {
            transform.localScale = Vector2.Lerp(transform.localScale, StartScale, 0.2f);
        }
    }

    public override void Init(int ID)
    {
        base.Init(ID);

        SelfID = ID;

        data = Mask.Get(SelfID);

        skillIcon.sprite = data.Definition.Icon;

        if (SelfID == Mask.UsedIndex)
        {
            Mark();
        }
        else
        {
            Unmark();
        }

        // With UpgradeCount 3 this gives the name, a line break, then "Lv.3" in size-20 rich text.
        levelText.text = data.Definition.Name + "\n<size=20>Lv." + data.UpgradeCount + "</size>";

        grade.text = data.GradeText();
        grade.color = data.GradeColor();
    }

    public override void GoToPoint()
    {
        Select();
        MaskManager.Current.Go(Index);
    }

    public override void Select()
    {
        // The icon stops catching raycasts while selected. Unselect turns this back on.
        skillIcon.raycastTarget = false;
        base.Select();
    }

    public override void Unselect()
    {
        skillIcon.raycastTarget = true;
        base.Unselect();
    }

    void Unmark()
    {
        useMark.gameObject.SetActive(false);
    }

    void Mark()
    {
        useMark.gameObject.SetActive(true);
    }
}
