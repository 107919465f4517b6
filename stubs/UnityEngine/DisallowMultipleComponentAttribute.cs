// Stand-in for UnityEngine.DisallowMultipleComponentAttribute (Unity is not on this machine): an editor hint only.
using System;

namespace UnityEngine
{
    public class DisallowMultipleComponentAttribute : Attribute
    {
    }
}
