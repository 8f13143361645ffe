// Stand-in for Unity's UI: rect transforms, canvas groups and the UI components, without drawing.
// A host clicks by calling OnPointerClick, as the event system would.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>Corners around its position, 0 bottom-left to 2 top-right.</summary>
        public void GetWorldCorners(Vector3[] _corners)
        {
            // Corners sit around the position as for a centred pivot, with rotation and scale
            // ignored; Unity uses the rect's pivot and world transform.
            Vector3 p = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            _corners[0] = p + new Vector3(-w, -h, 0);
            _corners[1] = p + new Vector3(-w, h, 0);
            _corners[2] = p + new Vector3(w, h, 0);
            _corners[3] = p + new Vector3(w, -h, 0);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen and world are one: the point less the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform _rect, Vector2 _screenPoint, Camera _camera, out Vector2 _localPoint)
        {
            // Always true, with the camera ignored; Unity gives false when the point's ray misses
            // the rect's plane.
            _localPoint = _screenPoint - (Vector2)_rect.position;
            return true;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// Starts null, so a click throws until an event is assigned; Unity's Button creates an
        /// empty one.
        /// </summary>
        public ButtonClickedEvent onClick;

        /// <summary>Invokes onClick only when interactable.</summary>
        public void OnPointerClick(PointerEventData _eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public UnityEvent<bool> onValueChanged;
        bool on;

        /// <summary>A new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void OnPointerClick(PointerEventData _eventData)
        {
            if (interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue = 0;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged;
        float current;

        /// <summary>Held between minValue and maxValue; a new value invokes onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (current != v)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
