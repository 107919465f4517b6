// Stand-in for UnityEngine.Resources (Unity is not on this machine): no art is shipped, so
// nothing is found.
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return null;
        }
    }
}
