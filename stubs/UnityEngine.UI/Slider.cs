// Stand-in for UnityEngine.UI.Slider (Unity is not on this machine): a plain value, and what a
// user's change of it calls.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        public float value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }
}
