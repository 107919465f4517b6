// Stand-in for UnityEngine.AndroidJavaClass (Unity is not on this machine): there is no Android
// runtime here, so constructing one throws.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
