// Stand-in for UnityEngine.UI.Selectable (Unity is not on this machine): whether the user may press it.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }
}
