// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads is not reachable here): an ad
// is always ready, and Show finishes it on the next frame.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(ShowOptions options)
        {
            PlayerLoop.nextFrame.Add(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
