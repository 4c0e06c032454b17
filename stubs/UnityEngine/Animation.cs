// Stand-in for the Unity engine (UnityEngine): legacy Animation with per-clip states whose time advances (nothing is posed).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        /// <summary>
        /// length can be set here and defaults to 1 second, unlike Unity, where
        /// AnimationClip.length is read-only and comes from the clip's keys.
        /// </summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluated by straight lines between keys; an empty curve gives 0.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        /// <summary>
        /// Unity blends between keys along each key's tangents, so this gives the same values only
        /// at the keys and on straight segments; for example, keys (0,0) and (2,4) give 2 at time
        /// 1.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class TrackedReference { }

    public class AnimationState : TrackedReference
    {
        internal bool playing;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public float length => clip != null ? clip.length : 1f;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
    }

    // Clips are made on first use (length 1 s unless an AnimationClip says otherwise). Once clips stop when
    // their time passes the length, and the next queued clip starts; Loop, PingPong and ClampForever keep playing.
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly List<string> queue = new List<string>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// A name with no state gets a new state with a 1-second clip, unlike Unity, which returns
        /// null, so Play here returns true for any name that is not null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (!states.TryGetValue(name, out var s))
                {
                    AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                    states[name] = s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
                }
                return s;
            }
        }
        public IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();

        public bool isPlaying { get { foreach (var s in states.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) => name != null && states.TryGetValue(name, out var s) && s.playing;

        public bool Play(string animation)
        {
            AnimationState st = this[animation];
            if (st == null) return false;
            queue.Clear();
            foreach (var s in states.Values)
                if (s != st && s.layer == st.layer) { s.playing = false; s.time = 0f; }
            if (!st.playing) st.time = 0f;
            st.playing = true;
            st.weight = 1f;
            return true;
        }
        /// <summary>
        /// No fade is made: both overloads switch at once as Play does and ignore fadeLength, while
        /// Unity blends the weights over the fade time.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public AnimationState PlayQueued(string animation)
        {
            if (!isPlaying) Play(animation);
            else queue.Add(animation);
            return this[animation];
        }
        public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);
        public AnimationState CrossFadeQueued(string animation, float fadeLength) => PlayQueued(animation);

        internal void Tick(float dt)
        {
            bool ended = false;
            foreach (var s in new List<AnimationState>(states.Values))
            {
                if (!s.playing) continue;
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if ((w == WrapMode.Default || w == WrapMode.Once) && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
                {
                    s.playing = false;
                    s.time = 0f;
                    ended = true;
                }
            }
            if (ended && !isPlaying && queue.Count > 0)
            {
                string next = queue[0];
                queue.RemoveAt(0);
                var rest = new List<string>(queue);
                Play(next);
                queue.AddRange(rest);
            }
        }
    }
}
