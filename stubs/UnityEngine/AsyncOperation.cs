// Stand-in for UnityEngine.AsyncOperation (Unity is not on this machine): a coroutine that
// yields it waits until isDone.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }
}
