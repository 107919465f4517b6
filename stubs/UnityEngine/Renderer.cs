// Stand-in for UnityEngine.Renderer (Unity is not on this machine): a plain store; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible = true;
        public Material material = new Material();
    }
}
