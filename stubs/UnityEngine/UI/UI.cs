// Stand-in for UnityEngine.UI (the Unity engine is the host and is not here): Text, Image, Button, Slider, Toggle, InputField, ScrollRect (mouse drag), CanvasGroup - plain records.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        // A click (the host's "click PATH"): only an active, enabled, interactable button reacts.
        public void Press()
        {
            if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public float value
        {
            get { return m_Value; }
            // This stub always clamps to 0..1. Unity clamps to the slider's minValue..maxValue,
            // which this stub does not have.
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class Toggle : Selectable
    {
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool vertical = true;
        Vector3 m_Last;
        // A held mouse drags the content (no pointer hit test here).
        void Update()
        {
            if (content != null && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
            {
                Vector3 d = Input.mousePosition - m_Last;
                // The content moves without limit. Unity's ScrollRect keeps it within the viewport
                // according to its movement type.
                content.anchoredPosition += new Vector2(d.x, vertical ? d.y : 0f);
            }
            m_Last = Input.mousePosition;
        }
    }
}
