/*
 * Runs a horizontal snapping swiper. Init sizes the HorizontalLayoutGroup to one slot of width
 * space per item and fills empty slots from the template. Update turns a mouse drag or a Go call
 * into a target x that is a multiple of -space, eases the group toward it, and works out the
 * current index from its position. When the index changes, the old item is unselected, the new one
 * is selected, a beep plays and the touch block shows until the mouse button is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SwiperManagerBase : MonoBehaviour {

	[SerializeField] protected float space = 190f;
	
	protected int PaddingLeft = -95;
	protected int PaddingRight = 95;

	protected int HiddenTailCount;

	/// <summary>
	/// -1 means nothing is selected yet; Update raises it to 0 before unselecting, so item 0 gets
	/// Unselect on the first change.
	/// </summary>
	protected int currentIndex = -1;
	[SerializeField] protected SwiperListBase swiperListBase;
	private Vector2 startPosition = Vector2.zero;
	private Vector2 move = Vector2.zero;
	protected SwiperListBase[] items;
	private float targetX = 10f;
	private HorizontalLayoutGroup horizontalLayoutGroup;
	private Vector3 mousePos;
	protected SwiperTouchBlock touchBlock;
	private bool isMouseDown;
	private int mPos;
	private bool isMoving;
	public bool IsMoving {
		get { return isMoving; }
	}

	protected void Init () {
		horizontalLayoutGroup = GetComponentInChildren<HorizontalLayoutGroup> ();
		horizontalLayoutGroup.GetComponent<RectTransform> ().sizeDelta = new Vector2 (items.Length * space, 0f);
		horizontalLayoutGroup.padding.left = PaddingLeft;
		horizontalLayoutGroup.padding.right = PaddingRight;

		touchBlock = GetComponentInChildren<SwiperTouchBlock> (true);

		for (int i = 0; i < items.Length; i++) {
			if (items [i] == null) {
				items [i] = Instantiate (swiperListBase, horizontalLayoutGroup.transform);
			}

			RectTransform rt = items [i].GetComponent<RectTransform> ();
			rt.sizeDelta = new Vector2 (space, rt.sizeDelta.y);

			SwiperListInit (items [i], i);
		}
	}

	public virtual void Go (int pos) {
		if (pos < 0) {
			pos = 0;
		}
		if (pos >= items.Length) {
			pos = items.Length - 1;
		}

		// Example: space 190 and pos 3 give targetX -570.
		targetX = -pos * space;
	}

	protected virtual void SwiperListInit (SwiperListBase item, int index)
    {
		item.Init(index);
	}

	protected virtual void Select(SwiperListBase item) {
	}

	protected virtual void Update () {
		if(Input.GetMouseButtonDown(0)) {
			mousePos = Input.mousePosition;
			mPos = currentIndex;
			isMouseDown = true;
		} else if (Input.GetMouseButtonUp(0)) {
			isMouseDown = false;
			move = Vector2.zero;
			if (touchBlock != null) {
				touchBlock.gameObject.SetActive (false);
			}
		}

		Vector3 _pos = horizontalLayoutGroup.GetComponent<RectTransform> ().anchoredPosition;
		if (isMouseDown) {
			move = mousePos - Input.mousePosition;
			// The index moves by one for each half slot dragged, truncated: with space 190,
			// dragging 200 px left gives 200 / 95 = 2.
			int m = (int)move.x / (int)(space * 0.5f);
			int _m = mPos + m;

			if (_m < 0) {
				_m = 0;
			}
			// Drags stop HiddenTailCount items short of the end; Go does not apply this limit.
			if (_m >= items.Length - HiddenTailCount) {
				_m = items.Length - 1 - HiddenTailCount;
			}

			targetX = -_m * space;
		}

		if (Mathf.Abs (_pos.x - targetX) > 0.5f) {
			// Moves a quarter of the remaining distance each frame until within 0.5 of the target.
			horizontalLayoutGroup.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (Mathf.Lerp (_pos.x, targetX, 0.25f), _pos.y, _pos.z);
			isMoving = true;
		} else {
			isMoving = false;
		}

		// Uses the position from before this frame's step: x -300 gives -round(-1.58) = 2.
		int gotoIndex = -Mathf.RoundToInt (_pos.x / space);
		if (gotoIndex < 0 || gotoIndex >= items.Length) {
			return;
		}

		if (currentIndex != gotoIndex) {
			if (touchBlock != null) {
				touchBlock.gameObject.SetActive (true);
			}
			GameManager.Instance.audioBeep.Play ();
			
			currentIndex = Mathf.Max (0, currentIndex);
			items [currentIndex].Unselect ();
			currentIndex = gotoIndex;

			items [currentIndex].Select ();
			Select (items [currentIndex]);
		}
	}
}
