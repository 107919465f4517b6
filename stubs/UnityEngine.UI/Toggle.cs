// Stand-in for UnityEngine.UI.Toggle (Unity is not on this machine): an item of a dropdown's list here.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
