/*
 * A swiper entry for one stage: it dims stages beyond the current one, eases toward full scale
 * when selected and one-third scale otherwise, ignores raycasts while selected, and sends the
 * stage manager to its index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageList : SwiperListBase
{
	private void Awake()
	{
		this.rect = base.GetComponent<RectTransform>();
		this.label = base.GetComponent<Text>();
	}

	public StageList()
	{
	}

	private static Color LockedColor = new Color(0f, 0f, 0f, 0.15f);

	public override void Unselect()
	{
		this.label.raycastTarget = true;
		base.Unselect();
	}

	public override void Select()
	{
		this.label.raycastTarget = false;
		base.Select();
	}

	public override void GoToPoint()
	{
		StageManager.Instance.Go(this.Index);
	}

	private void Update()
	{
		if (this.Selected)
		{
			// Each frame closes 30% of the gap, so from 0.33 the scale reaches about 0.53 next
			// frame.
			base.transform.localScale = Vector3.one * Mathf.Lerp(base.transform.localScale.x, 1f, 0.3f);
		}
		else
		{
			base.transform.localScale = Vector3.one * Mathf.Lerp(base.transform.localScale.x, 0.33f, 0.3f);
		}
	}

	public override void Init(int index)
	{
		base.Init(index);
		// Indices up to the current stage stay black; with current index 2, index 3 gets the faint
		// locked color.
		if (Map.CurrentMap.CurrentStage.Index >= index)
		{
			this.label.color = Color.black;
		}
		else
		{
			this.label.color = StageList.LockedColor;
		}
	}

	private RectTransform rect;

	private Text label;
}
