// Stand-in for UnityEngine.TooltipAttribute (Unity is not on this machine): an editor hint only.
using System;

namespace UnityEngine
{
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string value)
        {
        }
    }
}
