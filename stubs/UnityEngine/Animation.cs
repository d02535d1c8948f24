// Stand-in for legacy UnityEngine.Animation: states with time and speed advance each frame and fire their clip's events by time; a placeholder has every clip asked for.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal const float PlaceholderLength = 1f;
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        public float length => PlaceholderLength;
        internal AnimationEvent[] events => clipEvents.ToArray();

        public void AddEvent(AnimationEvent evt) => clipEvents.Add(evt);
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public float length => clip.length;

        public float normalizedTime
        {
            get => time / length;
            set => time = value * length;
        }
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool isPlaying => states.Any(s => s.enabled);

        public AnimationState this[string name]
        {
            get
            {
                var state = states.FirstOrDefault(s => s.name == name);
                if (state == null && gameObject.isPlaceholder)
                {
                    AddClip(new AnimationClip { name = name }, name);
                    state = states.Last();
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
            if (this.clip == null)
            {
                this.clip = clip;
            }
        }

        public AnimationClip GetClip(string name) => this[name]?.clip;

        public bool Play() => clip != null ? Play(clip.name) : gameObject.isPlaceholder && Play("Default");

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (var other in states.Where(s => s != state))
            {
                other.enabled = false;
            }
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);

        public void Stop()
        {
            foreach (var state in states)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            var state = states.FirstOrDefault(s => s.name == name);
            if (state != null)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public bool IsPlaying(string name) => states.Any(s => s.name == name && s.enabled);

        void Update()
        {
            foreach (var state in states.Where(s => s.enabled).ToArray())
            {
                float from = state.time;
                state.time += state.speed * Time.deltaTime;
                foreach (var evt in state.clip.events.Where(e => e.time >= from && e.time < state.time || e.time == from && from == 0f))
                {
                    Fire(evt);
                }
                if (state.time >= state.length)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
        }

        void Fire(AnimationEvent evt)
        {
            foreach (var script in GetComponents<MonoBehaviour>())
            {
                var method = Messages.Find(script.GetType(), evt.functionName, evt);
                object arg = evt;
                if (method == null)
                {
                    method = Messages.Find(script.GetType(), evt.functionName, evt.stringParameter ?? (object)evt.floatParameter);
                    arg = evt.stringParameter ?? (object)evt.floatParameter;
                }
                if (method != null)
                {
                    Messages.Call(script, method, arg);
                }
            }
        }
    }
}
