// Stand-in for legacy UnityEngine.Animation: states with time and speed advance each frame and fire their clip's events by time; a placeholder has every clip asked for.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

        internal float clipLength = 1f;

        public float length => clipLength;

        public void AddEvent(AnimationEvent evt) => events = events.Append(evt).ToArray();
    }

    [System.Serializable]
    public sealed class AnimationState
    {
        internal string name;
        internal bool playing;

        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip.length;
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                var state = states.FirstOrDefault(s => s.name == name);
                // An unknown name gives null, as in Unity, except on a placeholder object, where a
                // new state with a fresh one-second clip is made.
                if (state == null && gameObject.isPlaceholder)
                {
                    state = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                    states.Add(state);
                }
                return state;
            }
        }

        internal void AddClip(string clipName, float length) => states.Add(new AnimationState { name = clipName, clip = new AnimationClip { name = clipName, clipLength = length } });

        // Plays the first clip (the default one).
        public bool Play() => states.Count > 0 ? Play(states[0].name) : gameObject.isPlaceholder && Play("Default");

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (var other in states)
            {
                other.playing = other == state;
            }
            return true;
        }

        public void Stop()
        {
            foreach (var state in states)
            {
                state.playing = false;
                state.time = 0f;
            }
        }

        void Update()
        {
            foreach (var state in states.Where(s => s.playing).ToArray())
            {
                float from = state.time;
                state.time += state.speed * Time.deltaTime;
                foreach (var evt in state.clip.events.Where(e => e.time >= from && e.time < state.time || e.time == from && from == 0f).ToArray())
                {
                    foreach (var script in GetComponents<MonoBehaviour>())
                    {
                        // Only stringParameter reaches the handler, while Unity's AnimationEvent
                        // can also carry float, int and object parameters.
                        Messages.Send(script, evt.functionName, evt.stringParameter);
                    }
                }
                if (state.time >= state.length)
                {
                    state.playing = false;
                    state.time = 0f;
                }
            }
        }
    }
}
