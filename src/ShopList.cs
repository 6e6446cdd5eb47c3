/*
 * A swiper entry whose click selects it and passes its Index to ShopManager.Go. Select shows the
 * icon at full colour, Unselect fades it to 20% alpha, and Update eases the scale toward 1 or 0.6
 * by selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopList : SwiperListBase
{
	private Button button;

private Image icon;

private Vector2 normalScale;

private static readonly Color dimmedColor = new Color(1, 1, 1, 0.2f);

private Vector2 selectedScale;

	private void Awake ()
	{
		button = GetComponent<Button> ();
		icon = GetComponentInChildren<Image>();
		normalScale = new Vector2 (0.6f, 0.6f);
		selectedScale = new Vector2 (1f, 1f);
		button.onClick.AddListener (GoToPoint);
	}

	public override void GoToPoint ()
	{
		Select();
		ShopManager.Instance.Go (Index);
	}
	public override void Unselect ()
	{
		icon.color = dimmedColor;
		button.interactable = true;
		base.Unselect ();
	}

	public override void Select ()
	{
		// Disabling the button stops repeat clicks on the entry already selected.
		button.interactable = false;
		icon.color = Color.white;
		base.Select ();
	}
	void Update ()
	{
		if (Selected) 
		{
			// Each frame covers a fifth of the remaining gap, so scale eases in without
			// overshooting.
			this.transform.localScale = Vector2.Lerp (transform.localScale, selectedScale, 0.2f);
		} 
		else 
		{
			this.transform.localScale = Vector2.Lerp (transform.localScale, normalScale, 0.2f);
		}
	}
}
