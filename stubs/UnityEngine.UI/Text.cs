// Stand-in for UnityEngine.UI.Text (Unity is not on this machine): its text is what the host prints as the screen.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
    }
}
