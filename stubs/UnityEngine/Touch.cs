// Stand-in for UnityEngine.Touch (Unity is not on this machine).
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }
}
