// Stand-in for UnityEngine.UI.Dropdown (Unity is not on this machine): the option list and the
// chosen index.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public int value;
        public List<string> options = new List<string>();

        public void AddOptions(List<string> newOptions)
        {
            options.AddRange(newOptions);
        }

        public void ClearOptions()
        {
            options.Clear();
        }
    }
}
