// Stand-in for UnityEngine.RectTransform (Unity is not on this machine): layout values are kept
// as plain fields.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 sizeDelta;
        public Vector2 pivot;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}
