// Stand-in for the Unity engine (audio): there is no sound device, so a sound is only the time it lasts.
// Only the members that the scripts in src/ call, and a clip's length for the host.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>HOST: a clip of the given length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        double clipStart, clipEnd, oneShotsEnd;

        /// <summary>A started sound has not run its length.</summary>
        public bool isPlaying
        {
            get { return enabled && ((Host.time >= clipStart && Host.time < clipEnd) || Host.time < oneShotsEnd); }
        }

        public void Play() { Play(0); }

        /// <summary>Starts the clip after a delay in samples at 44100 Hz.</summary>
        public void Play(ulong delay)
        {
            if (clip == null) return;
            clipStart = Host.time + delay / 44100.0;
            clipEnd = clipStart + clip.length;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && Host.time + clip.length > oneShotsEnd) oneShotsEnd = Host.time + clip.length;
        }

        public void Stop() { clipEnd = oneShotsEnd = 0; }

        /// <summary>A "One shot audio" object at the point plays the clip and goes when it ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
        public float lowpassResonanceQ = 1;
    }
}
