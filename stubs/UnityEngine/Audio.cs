// Stand-in for Unity's audio: an AudioSource keeps its clip, volume and loop settings and
// whether it plays; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal static void TickAll()
        {
        }
    }
}
