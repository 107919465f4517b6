// Stand-in for UnityEngine.UI.Slider (Unity is not on this machine): a plain value.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        public float value;
    }
}
