// Stand-in for the Unity engine (animation): no state machine; only the members that the scripts in
// src/ call.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        public bool Play(string animation) { return false; }
        public void CrossFade(string animation) { }
        public void Stop() { }
    }
}
