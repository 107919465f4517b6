// Stand-in for UnityEngine.Gradient (Unity is not on this machine): keeps its keys.
namespace UnityEngine
{
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] newColorKeys, GradientAlphaKey[] newAlphaKeys)
        {
            colorKeys = newColorKeys;
            alphaKeys = newAlphaKeys;
        }
    }
}
