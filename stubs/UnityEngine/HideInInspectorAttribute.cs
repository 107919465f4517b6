// Stand-in for UnityEngine.HideInInspectorAttribute (Unity is not on this machine): an editor hint only.
using System;

namespace UnityEngine
{
    public class HideInInspectorAttribute : Attribute
    {
    }
}
