// Stand-in for UnityEngine.Font (Unity is not on this machine): no font data.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
