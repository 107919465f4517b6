// Stand-in for UnityEngine.UI.Button (Unity is not on this machine): what a click calls.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
