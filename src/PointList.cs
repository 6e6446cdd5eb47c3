using System;
using UnityEngine;
using UnityEngine.UI;

public class PointList : SwiperListBase
{
	private RectTransform rectTransform;

	[SerializeField]
	private Text levelText;

	[SerializeField]
	private Image skillIcon;

	private CanvasGroup canvasGroup;

	private Vector2 normalScale;

	private Vector2 selectedScale;

	private static readonly Color DimColor = new Color(1f, 1f, 1f, 0.2f);

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		// The CanvasGroup is read from the skill icon's object, not this one, so Select and
		// Unselect fade only the icon, and the icon must carry a CanvasGroup.
		canvasGroup = skillIcon.GetComponent<CanvasGroup>();
		normalScale = new Vector2(0.6f, 0.6f);
		selectedScale = new Vector2(1f, 1f);
	}

	public override void Init(int index)
	{
		base.Init(index);
		// An index outside 0 to 4 matches no case, so the label is left empty.
		string text = string.Empty;
		switch (index)
		{
		case 0:
			text = DataPoint.DamageDescription;
			break;
		case 1:
			text = DataPoint.AttackSpeedDescription;
			break;
		case 2:
			text = DataPoint.CriticalRateDescription;
			break;
		case 3:
			text = DataPoint.CriticalDamageDescription;
			break;
		case 4:
			text = DataPoint.CoinPlusDescription;
			break;
		}
		levelText.text = text;
	}

	private void Update()
	{
		if (Selected)
		{
			// Each frame closes 20% of the remaining gap, so from 0.6 the scale goes 0.68, then
			// 0.744, easing toward 1.
			base.transform.localScale = Vector2.Lerp(base.transform.localScale, selectedScale, 0.2f);
		}
		else
		{
			base.transform.localScale = Vector2.Lerp(base.transform.localScale, normalScale, 0.2f);
		}
	}

	public override void Unselect()
	{
		canvasGroup.alpha = 0.2f;
		// Only unselected icons take UI raycasts, so only they can receive pointer clicks.
		skillIcon.raycastTarget = true;
		base.Unselect();
	}

	public override void Select()
	{
		canvasGroup.alpha = 1f;
		skillIcon.raycastTarget = false;
		base.Select();
	}

	public override void GoToPoint()
	{
		Select();
		PointManager.Current.Go(Index);
	}
}
