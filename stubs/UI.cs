// Stand-in for Unity's UI: each change that a player would see is printed by the Engine stand-in.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shownText = "";
        FontStyle shownStyle;

        public string text
        {
            get { return shownText; }
            set { Engine.Change(ref shownText, value, gameObject, "\"" + value + "\""); }
        }

        public FontStyle fontStyle
        {
            get { return shownStyle; }
            set { Engine.Change(ref shownStyle, value, gameObject, value.ToString()); }
        }

        public Transform rectTransform
        {
            get { return transform; }
        }
    }

    public class Slider : Component
    {
        float shownValue;

        public float value
        {
            get { return shownValue; }
            set
            {
                float old = shownValue;
                shownValue = Math.Clamp(value, 0f, 1f);
                if (Math.Round(old, 2) != Math.Round(shownValue, 2))
                {
                    Engine.Show(gameObject, shownValue.ToString("0.00", Engine.numbers));
                }
            }
        }
    }

    public class Dropdown : Component
    {
        /// <summary>
        /// This stub has a plain field: setting it neither clamps the value nor fires
        /// onValueChanged, as Unity's Dropdown does.
        /// </summary>
        public int value;
    }
}
