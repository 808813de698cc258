// Stand-in for Unity's UI (UnityEngine.UI): the state of texts, images, toggles, buttons and
// dropdowns. Nothing is drawn; OnPointerClick is a user's click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick() => onClick.Invoke();
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        ToggleGroup toggleGroup;
        bool on;

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                toggleGroup?.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get => on;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        /// <summary>A click flips the toggle, but one that is on in a group stays on.</summary>
        public void OnPointerClick()
        {
            if (!(on && group != null))
                isOn = !on;
        }

        void Set(bool value, bool notify)
        {
            if (on == value)
                return;
            on = value;
            // In a group the others are turned off first, with their listeners.
            if (value && group != null)
            {
                foreach (Toggle other in group.toggles.ToArray())
                    if (other != this)
                        other.Set(false, notify);
            }
            if (notify)
                onValueChanged.Invoke(value);
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        int chosen;

        public int value
        {
            get => chosen;
            set
            {
                chosen = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                RefreshShownValue();
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            chosen = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> newOptions)
        {
            options.AddRange(newOptions);
            RefreshShownValue();
        }

        /// <summary>The caption shows the chosen option, or nothing when there is none.</summary>
        public void RefreshShownValue()
        {
            captionText.text = options.Count > 0 ? options[chosen].text : string.Empty;
        }
    }
}
