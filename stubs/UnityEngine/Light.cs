// Stand-in for UnityEngine.Light (Unity is not on this machine): a plain store; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }
}
