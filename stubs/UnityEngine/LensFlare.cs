// Stand-in for UnityEngine.LensFlare (Unity is not on this machine): a plain store that keeps the brightness set.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
        public Color color = Color.white;
    }
}
