// Stand-in for UnityEngine.ParticleSystem (Unity is not on this machine): nothing is drawn; it keeps whether it plays.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing = true;
        public Color startColor = Color.white;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isStopped
        {
            get { return !playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
