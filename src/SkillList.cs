/*
 * Shows one skill as an entry in a swiper list. Init looks the skill up by id and fills in its
 * icon, its name and level text, the lock mark and the in-use mark. Select and Unselect change the
 * icon's tint and whether it catches clicks, then hand over to the base class. Update eases the
 * entry's scale each frame toward full size when selected, or 0.6 when not.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkillList : SwiperListBase
{
    private RectTransform m_rectTransform;
    [SerializeField] private Text levelText;
    [SerializeField] private GameObject useMark;
    [SerializeField] private Image lockMark;
    [SerializeField] private Image skillIcon;

    private Skill m_skillObj = null;

    private Vector2 m_smallScale;
    private Vector2 m_bigScale;

    /// <summary>
    /// Tint for unselected icons: white at quarter opacity.
    /// </summary>
    private static Color unlockColor = new Color(1, 1, 1, 0.25f);

    public override void Unselect()
    {
        skillIcon.color = unlockColor;
        skillIcon.raycastTarget = true;

        base.Unselect();
    }

    public override void Select()
    {
        skillIcon.color = Color.white;
        // While selected, the icon stops catching clicks; unselected icons catch them again.
        skillIcon.raycastTarget = false;

        base.Select();
    }

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();

        m_smallScale = new Vector2(0.6f, 0.6f);
        m_bigScale = new Vector2(1, 1);

    }

    void Update()
    {
        if (Selected)
        {
            // Each frame moves 20% of the remaining distance, so growing from 0.6 reaches 0.68
            // after one frame.
            transform.localScale = Vector2.Lerp(transform.localScale, m_bigScale, 0.2f);
        }
        else
        {
            transform.localScale = Vector2.Lerp(transform.localScale, m_smallScale, 0.2f);
        }
    }

    void Lock()
    {
        lockMark.gameObject.SetActive(true);
    }

    void Unlock()
    {
        lockMark.gameObject.SetActive(false);
    }

    void Mark()
    {
        useMark.gameObject.SetActive(true);
    }

    private void Unmark()
    {
        useMark.gameObject.SetActive(false);
    }

    public override void Init(int id)
    {
        base.Init(id);
        m_skillObj = Skill.GetAt(id);

        skillIcon.sprite = m_skillObj.Icon;

        // A level of -1 marks a locked skill, so the text shows only the name, with no level line.
        if (m_skillObj.Level == -1)
        {
            Lock();

            levelText.text = $"{m_skillObj.Name}\n";
        }
        else
        {
            levelText.text = $"{m_skillObj.Name}\nLv.{m_skillObj.Level}";

            Unlock();
        }

        // UsedPos returns -1 when the skill is not in use; any other value shows the use mark.
        if (m_skillObj.UsedPos() != -1)
        {
            Mark();
        }
        else
        {
            Unmark();
        }
    }

    public override void GoToPoint()
    {
        Select();

        SkillManager.Instance.Go(Index);

    }
}
