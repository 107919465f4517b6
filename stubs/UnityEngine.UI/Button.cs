// Stand-in for UnityEngine.UI.Button (Unity is not on this machine): the host's commands stand in for its click listeners.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {

    }
}
