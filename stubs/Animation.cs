// Stand-in for the Unity engine (animation): the Animator keeps its parameters (no state machine); the
// legacy Animation plays clips that the host adds by name. Only the members that the scripts in src/ call,
// the host's, and read-backs for tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>HOST: seconds, and whether it loops.</summary>
        public float length = 1;
        public bool isLooping;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        double started;

        /// <summary>HOST: a clip that Play and CrossFade can start by name.</summary>
        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        /// <summary>A started clip has not ended; a looping clip never ends.</summary>
        public bool isPlaying
        {
            get { return playing != null && (playing.isLooping || Host.time < started + playing.length); }
        }

        /// <summary>Starts the clip; the one that is playing is not restarted.</summary>
        public bool Play(string animation)
        {
            AnimationClip clip;
            if (!clips.TryGetValue(animation, out clip)) return false;
            if (clip != playing || !isPlaying) started = Host.time;
            playing = clip;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { playing = null; }
    }
}
