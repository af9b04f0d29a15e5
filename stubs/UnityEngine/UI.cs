// Stand-in for Unity's UI (UnityEngine.UI): graphics keep their values (Text.preferredWidth grows
// with the text and font size), selectables navigate to the nearest selectable in the moved
// direction, Button.onClick and Slider.onValueChanged are working UnityEvents.
using System;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(1920f, 1080f);
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        /// <summary>Width of the text on one line: half the font size a character.</summary>
        public float preferredWidth
        {
            get { return (text ?? "").Split('\n').Max(l => l.Length) * fontSize * 0.5f; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            // Only the flag is read; Unity also turns interaction off through a CanvasGroup above
            // it.
            return interactable;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>The nearest active, interactable selectable in that direction.</summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            Vector3 here = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (Selectable s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.IsInteractable() || !s.isActiveAndEnabled) continue;
                Vector3 v = s.transform.position - here;
                float dot = Vector3.Dot(dir.normalized, v);
                if (dot <= 0f) continue;
                // Scores come from transform positions alone, with no navigation mode or explicit
                // links as Unity's Selectable has; a target 2 units straight ahead scores 2 / 4 =
                // 0.5.
                float score = dot / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Vector3 dir = eventData.moveDir == MoveDirection.Left ? Vector3.left : eventData.moveDir == MoveDirection.Right ? Vector3.right
                : eventData.moveDir == MoveDirection.Up ? Vector3.up : eventData.moveDir == MoveDirection.Down ? Vector3.down : Vector3.zero;
            if (dir == Vector3.zero) return;
            Selectable next = FindSelectable(dir);
            if (next != null) next.Select();
        }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                // The range is fixed at 0 to 1; Unity's Slider has settable minValue and maxValue
                // and can round to whole numbers.
                float v = Mathf.Clamp01(value);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>Left and right change the value by a tenth of the range.</summary>
        public override void OnMove(AxisEventData eventData)
        {
            float step = 0.1f;
            if (eventData.moveDir == MoveDirection.Left && IsInteractable()) value -= step;
            else if (eventData.moveDir == MoveDirection.Right && IsInteractable()) value += step;
            else base.OnMove(eventData);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        event UnityAction listeners;
        public void AddListener(UnityAction call) { listeners += call; }
        public void Invoke() { if (listeners != null) listeners(); }
    }

    public class UnityEvent<T0>
    {
        event UnityAction<T0> listeners;
        public void AddListener(UnityAction<T0> call) { listeners += call; }
        public void Invoke(T0 arg0) { if (listeners != null) listeners(arg0); }
    }
}
