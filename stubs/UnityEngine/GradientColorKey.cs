// Stand-in for UnityEngine.GradientColorKey (Unity is not on this machine).
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }
}
