// Stand-in for UnityEngine.UI.Toggle (Unity is not on this machine): the host's commands stand in for its listeners.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
