// Stand-in for UnityEngine.Events.UnityEvent (Unity is not on this machine): the list of calls a
// control's On Click makes, in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in calls.ToArray()) call();
        }
    }
}
