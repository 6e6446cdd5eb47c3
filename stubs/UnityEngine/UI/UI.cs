// Stand-in of Unity's UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems: components
// that keep state only; Button.onClick holds the listeners that a click (from the host) invokes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] private ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
        // What a finger on the button does: the listeners run while the button is active and interactable.
        public bool Click()
        {
            if (!interactable || !isActiveAndEnabled) return false;
            clicked.Invoke();
            return true;
        }
    }

    public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); }
    public class HorizontalLayoutGroup : LayoutGroup { }
}

namespace UnityEngine
{
    public class RectOffset { public int left, right; }
}
