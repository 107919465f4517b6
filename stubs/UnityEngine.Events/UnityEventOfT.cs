// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity is not on this machine): the list of calls
// a control's On Value Changed makes with the new value.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
