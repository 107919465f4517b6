// Stand-in for UnityEngine.RequireComponentAttribute (Unity is not on this machine): an editor hint only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(System.Type value)
        {
        }
    }
}
