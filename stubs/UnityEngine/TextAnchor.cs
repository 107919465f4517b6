// Stand-in for UnityEngine.TextAnchor (Unity is not on this machine).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperCenter,
        MiddleCenter
    }
}
