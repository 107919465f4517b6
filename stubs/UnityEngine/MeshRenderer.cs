// Stand-in for UnityEngine.MeshRenderer (Unity is not on this machine): a plain store; nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {

    }
}
