// Stand-in for Unity's audio: an AudioSource keeps its clip and settings and whether it plays;
// nothing is heard. A clip plays for its length in game time (Time.deltaTime, so timeScale
// counts and pitch does not), then stops, or starts again when loop is set.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float position;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public int priority = 128;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Plays the clip from the start, or on from where Pause left it.</summary>
        public void Play()
        {
            if (!paused) position = 0f;
            paused = false;
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        public void Pause()
        {
            if (!playing) return;
            playing = false;
            paused = true;
        }

        internal static void TickAll()
        {
            foreach (AudioSource source in Engine.Running<AudioSource>())
            {
                if (!source.playing) continue;
                if (source.clip == null)
                {
                    source.Stop();
                    continue;
                }
                float length = source.clip.length;
                source.position += Time.deltaTime;
                if (source.position < length - 1e-4f) continue;
                if (source.loop && length > 0f) source.position %= length;
                else source.Stop();
            }
        }
    }
}
