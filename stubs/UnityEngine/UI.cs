// Stands in for the Unity engine: UI components (UnityEngine.UI) and TextMeshPro texts (TMPro).
// Nothing is drawn: `screen` lists their texts, and the player's commands click, type and set them.
using System;
using System.Globalization;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour, IScreenText
    {
        public string text = "";
        string IScreenText.ScreenText => text;
    }

    public class Image : Behaviour, IScreenText
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        string IScreenText.ScreenText => sprite == null ? null : "[image" + (sprite.name == "" ? "" : " " + sprite.name) + (fillAmount < 1f ? $" filled {fillAmount:0.00}" : "") + "]";
    }

    public class RawImage : Behaviour, IScreenText
    {
        public Texture texture;
        string IScreenText.ScreenText => texture == null ? null : $"[picture {texture.width}x{texture.height}]";
    }

    public class Selectable : Behaviour
    {
        public void Select() { } // nothing is drawn or navigated, so selection changes nothing
    }

    public class Button : Selectable, IClickable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A click: runs the listeners.</summary>
        public void Click() => onClick.Invoke();
    }

    public class Slider : Selectable, ISettable
    {
        public float minValue = 0f, maxValue = 1f;
        [SerializeField] float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Clamped to minValue..maxValue; a change calls the onValueChanged listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public void Set(string text) => value = float.Parse(text, CultureInfo.InvariantCulture);
    }

    public class Toggle : Selectable, IClickable, ISettable
    {
        [SerializeField] bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change calls the onValueChanged listeners.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }

        public void Click() => isOn = !isOn;

        public void Set(string text)
        {
            isOn = text.Trim().ToLowerInvariant() switch
            {
                "true" or "on" or "1" => true,
                "false" or "off" or "0" => false,
                _ => throw new ArgumentException("Not on or off: " + text),
            };
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class GridLayoutGroup : Behaviour { }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour, IScreenText
    {
        [SerializeField] string content = "";
        public Color color = Color.white;
        public virtual string text { get => content; set => content = value ?? ""; }
        /// <summary>The text, with its colour named unless it is the default white.</summary>
        string IScreenText.ScreenText => text == "" || color == Color.white ? text
            : text + (color == Color.red ? " (red)" : color == Color.green ? " (green)" : color == Color.black ? " (black)" : " (" + color + ")");
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Behaviour, ISettable, IScreenText
    {
        [SerializeField] string content = "";
        public string text { get => content; set => content = value ?? ""; }
        /// <summary>Typing into the field replaces its text.</summary>
        public void Set(string value) => text = value;
        string IScreenText.ScreenText => text;
    }
}
