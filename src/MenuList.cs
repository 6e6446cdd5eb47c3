using UnityEngine;
using UnityEngine.UI;

public class MenuList : SwiperListBase
{
	private RectTransform rectTransform;
	private Button button;
	private void Awake()
	{
rectTransform = ((Component)this).GetComponent<RectTransform>();
button = ((Component)this).GetComponent<Button>();
	}
	private void Update()
	{
if (MenuManager.Instance.IsMoving)
{
((UnityEngine.UI.Selectable)button).interactable = false;
}
else
{
((UnityEngine.UI.Selectable)button).interactable = true;
}
	}
}
