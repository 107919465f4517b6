// Stand-in for UnityEngine.SpriteRenderer (Unity is not on this machine): a plain store; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
