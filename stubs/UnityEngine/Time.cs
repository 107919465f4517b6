// Stand-in for UnityEngine.Time (Unity is not on this machine): set by PlayerLoop each frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time;
    }
}
