// Stand-in for UnityEngine.AudioSource (Unity is not on this machine): there is no sound device; it keeps whether it plays.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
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
