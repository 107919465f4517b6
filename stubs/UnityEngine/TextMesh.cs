// Stand-in for UnityEngine.TextMesh (Unity is not on this machine): a plain store of the label's text.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public TextAnchor anchor;
    }
}
