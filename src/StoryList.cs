/*
 * Shows one map as a menu entry tinted with its color, with a stage progress label or a lock, and
 * opens that map on click unless the menu is moving.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryList : SwiperListBase {
    private RectTransform _rectTransform;
    private Button _button;
    private Image _image;
    [SerializeField]
    private int MapIndex;
    [SerializeField]
    private Text stageText;
    [SerializeField]
    private Image stageLock;

    private void Awake() {
        _rectTransform = GetComponent<RectTransform>();
        _button = GetComponent<Button>();
        _image = GetComponent<Image>();
        _image.color = Map.GetAt(MapIndex).Color;
        _button.onClick.AddListener(GoToMap);
    }

    private void Start() {
        // A negative MapIndex leaves the label and lock as the scene set them.
        if (MapIndex >= 0) {
            // Unlocked when the challengeable map has reached this index.
            if (Map.ChallengeableMap.Index >= MapIndex) {
                this.stageText.gameObject.SetActive(true);
                this.stageLock.gameObject.SetActive(false);
            } else {
                this.stageText.gameObject.SetActive(false);
                this.stageLock.gameObject.SetActive(true);
            }

            // Shows one less than the stage count. With 6 stages and current index 7, Min caps it
            // to "5 / 5".
            int allCount = Map.GetAt(MapIndex).Stages.Count - 1;
            this.stageText.text =
                Mathf.Min(Map.GetAt(MapIndex).CurrentStage.Index, allCount) + " / " + allCount;
        }
    }

    private void Update() {
        if (MenuManager.Instance.IsMoving) {
            this._button.interactable = false;
        } else {
            this._button.interactable = true;
        }
    }

    private void GoToMap() {
        MenuManager.Instance.GoMap(this.MapIndex);
    }
}
