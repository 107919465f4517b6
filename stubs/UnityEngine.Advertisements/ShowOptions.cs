// Stand-in for UnityEngine.Advertisements.ShowOptions (Unity Ads is not reachable here).
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }
}
