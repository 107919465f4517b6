// Stand-in for UnityEngine.Material (Unity is not on this machine): a plain store.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }
}
