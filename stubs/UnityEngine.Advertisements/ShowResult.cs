// Stand-in for UnityEngine.Advertisements.ShowResult (Unity Ads is not reachable here).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
