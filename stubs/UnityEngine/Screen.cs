// Stand-in for UnityEngine.Screen (Unity is not on this machine): the host sets the size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
