using UnityEngine;
using UnityEngine.UI;

public class MenuList : SwiperListBase
{
	private RectTransform rectTransform;
	private Button button;
	private void Awake()
	{
rectTransform = GetComponent<RectTransform>();
// Requires a Button on this GameObject, since Update uses it every frame.
button = GetComponent<Button>();
	}
	/// <summary>
	/// Each frame, blocks clicks on this object's Button while MenuManager reports movement,
	/// re-enabling them once it stops.
	/// </summary>
	private void Update()
	{
if (MenuManager.Instance.IsMoving)
{
button.interactable = false;
}
else
{
button.interactable = true;
}
	}
}
