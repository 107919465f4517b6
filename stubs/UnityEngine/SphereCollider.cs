// Stand-in for UnityEngine.SphereCollider (Unity is not on this machine): a plain store.
namespace UnityEngine
{
    public class SphereCollider : Component
    {
        public float radius = 0.5f;
        public bool enabled = true;
    }
}
