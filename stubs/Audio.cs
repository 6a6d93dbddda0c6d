// Stand-in for the Unity engine (audio): there is no sound device; only the members that the scripts in
// src/ call.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get { return false; } }

        public void Play() { }
        public void Play(ulong delay) { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
        public float lowpassResonanceQ = 1;
    }
}
