// Stand-in for UnityEngine.Rigidbody (Unity is not on this machine): a plain store; there is no physics engine.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }
}
