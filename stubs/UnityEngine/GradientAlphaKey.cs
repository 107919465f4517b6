// Stand-in for UnityEngine.GradientAlphaKey (Unity is not on this machine).
namespace UnityEngine
{
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }
}
