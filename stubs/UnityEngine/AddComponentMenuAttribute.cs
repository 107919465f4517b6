// Stand-in for UnityEngine.AddComponentMenuAttribute (Unity is not on this machine): an editor hint only.
using System;

namespace UnityEngine
{
    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string value)
        {
        }
    }
}
