// Stand-in for Unity's AudioSource, Animation, AnimationState and Animator (UnityEngine): values held, nothing heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This stays true until Stop; Unity's clears when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AnimationState
    {
        public string name;
        public float normalizedTime;
        public float speed = 1f;
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // Unknown names make a state; Unity gives null.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
    }

    // Records the triggers the game sets.
    public class Animator : Behaviour
    {
        internal List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }
}
