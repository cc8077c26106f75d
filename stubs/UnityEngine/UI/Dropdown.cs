// Stand-in for UnityEngine.UI.Dropdown: the option list, the selected index (kept within the options,
// raising onValueChanged when it changes) and the caption that shows the selected option's text.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        int selectedIndex;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        // Ignored while there are no options or when unchanged; otherwise clamped to an option index.
        public int value
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex || options.Count == 0) return;
                selectedIndex = Math.Max(0, Math.Min(value, options.Count - 1));
                RefreshShownValue();
                onValueChanged.Invoke(selectedIndex);
            }
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts) options.Add(new OptionData(t));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            selectedIndex = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = selectedIndex < options.Count ? options[selectedIndex].text : "";
        }
    }
}
