// Stand-in for Unity's AudioSource: nothing is heard; it keeps its settings and plays on the simulated clock
// (unscaled, like audio): playing from Play until Stop/Pause or until its clip's length has passed, unless it loops.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;
        private int startFrame;
        private float pausedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || pausedAt >= 0f || clip == null) return false;
                // Pitch is ignored here, so the clip always ends after its length in unscaled
                // seconds, whereas in Unity a higher pitch plays it faster.
                return loop || Time.frameCount == startFrame || Time.unscaledTime - startTime < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            pausedAt = -1f;
            startTime = Time.unscaledTime;
            startFrame = Time.frameCount;
        }

        public void Stop()
        {
            playing = false;
            pausedAt = -1f;
        }

        public void Pause()
        {
            if (isPlaying) pausedAt = Time.unscaledTime - startTime;
        }

        public void UnPause()
        {
            if (!playing || pausedAt < 0f) return;
            startTime = Time.unscaledTime - pausedAt;
            startFrame = Time.frameCount;
            pausedAt = -1f;
        }

        private void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }
    }
}
