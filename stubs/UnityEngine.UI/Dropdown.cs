// Stand-in for UnityEngine.UI.Dropdown (Unity is not on this machine): the option list, the
// chosen index shown in the caption Text, the list's items shown while it is open, and what a
// change of the chosen index calls (a user's choice or a script's).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public List<string> options = new List<string>();
        public Text captionText;
        public RectTransform template;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int chosen;

        public int value
        {
            get { return chosen; }
            set
            {
                if (value == chosen) return;
                chosen = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<string> newOptions)
        {
            options.AddRange(newOptions);
            RefreshShownValue();
        }

        /// <summary>Opens the list: its template's items show.</summary>
        public void Show()
        {
            if (template != null) template.gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (template != null) template.gameObject.SetActive(false);
        }

        public void ClearOptions()
        {
            options.Clear();
            RefreshShownValue();
        }

        private void RefreshShownValue()
        {
            if (captionText != null && chosen >= 0 && chosen < options.Count) captionText.text = options[chosen];
        }
    }
}
