// Stand-in for UnityEngine.RuntimePlatform (Unity is not on this machine).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        OSXPlayer,
        IPhonePlayer,
        Android
    }
}
