// Stand-in for UnityEngine.KeyCode (Unity is not on this machine): the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        A,
        D,
        S,
        W
    }
}
