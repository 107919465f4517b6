// Stand-in for UnityEngine.MonoBehaviour (Unity is not on this machine): coroutines are stepped
// by PlayerLoop once a frame.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }
    }
}
