/*
 * Shows one pet as an entry in a swiper list. Init loads the pet for its index and fills the icon,
 * name and level label, grade and in-use mark. Each frame the entry eases toward full size while
 * selected and toward 0.6 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetList : SwiperListBase
{
	[SerializeField]
	private Text			levelText;
	[SerializeField]
	private GameObject		useMark;
	[SerializeField]
	private Image           skillIcon;
	[SerializeField]
	private Text            grade;

	private RectTransform	rectTransform;
	private Vector2			normalScale;
	private Vector2			selectedScale;
	public Pet data;
    private int id;

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		normalScale = new Vector2(0.6f, 0.6f);
		selectedScale = new Vector2(1f, 1f);
	}

	private void Update()
	{
		if (Selected)
		{
			// Each frame covers a fifth of the remaining gap, so from 0.6 the first frame reaches
			// 0.68; the speed follows the frame rate.
			transform.localScale = Vector2.Lerp(transform.localScale, selectedScale, 0.2f);
		}
		else
		{
			transform.localScale = Vector2.Lerp(transform.localScale, normalScale, 0.2f);
		}
	}
	
	public override void Unselect()
	{
		skillIcon.raycastTarget = true;
		base.Unselect();
	}

    private void Mark()
    {
        useMark.gameObject.SetActive(true);
    }

    private void Unmark()
    {
        useMark.gameObject.SetActive(false);
    }

	public override void Select()
	{
		// While selected, the skill icon no longer catches raycasts; Unselect turns this back on.
		skillIcon.raycastTarget = false;
		base.Select();
	}

    public override void GoToPoint()
    {
        Select();
        PetManager.Instance.Go(Index);
    }

    public override void Init(int _index)
    {
        base.Init(_index);
        id = _index;
        data = Pet.Get(id);
        skillIcon.sprite = data.Record.Icon;
        // Only the pet at Pet.UsedIndex shows the mark; every other entry hides it.
        if (id == Pet.UsedIndex)
        {
            Mark();
        }
        else
        {
            Unmark();
        }
        // Rich text puts the name on the first line and the level, at size 20, on the second.
        levelText.text = data.Record.Name + "\n<size=20>Lv." + data.Level + "</size>";
        grade.text = data.GradeText();
        grade.color = data.GradeColor();
    }
}
