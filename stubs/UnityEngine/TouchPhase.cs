// Stand-in for UnityEngine.TouchPhase (Unity is not on this machine).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
