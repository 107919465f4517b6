// Stand-in for the UnityEngine.Rendering namespace (Unity is not on this machine): the scripts import
// it and use nothing in it, so it only needs to exist.
namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker
    {
    }
}
