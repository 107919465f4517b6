// Stand-in for UnityEngine.UI.Graphic (Unity is not on this machine): what a UI element draws with.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
}
