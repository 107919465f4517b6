// Stand-in for UnityEngine.UI.Image (Unity is not on this machine): no sprite is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {

    }
}
