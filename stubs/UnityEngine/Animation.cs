// Stand-in for Unity's legacy UnityEngine.Animation, AnimationClip, AnimationState and AnimationEvent
// (the engine is not available here). A clip is only a name, a length, events and keys that turn children
// on or off: nothing else is animated, but playing advances with Time.deltaTime and each event is sent
// (SendMessage) to this GameObject, and each key applied, when its time is reached, at the clip's end included.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        ClampForever = 8
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
    }

    // A key of a clip's m_IsActive curve: the child at this path (under the animated object) turned on or off.
    [Serializable]
    public class AnimationActiveKey
    {
        public float time;
        public string path;
        public bool active;
    }

    [Serializable]
    public class AnimationClip
    {
        public string name;
        public float length;
        public WrapMode wrapMode;
        public AnimationEvent[] events = new AnimationEvent[0];
        public AnimationActiveKey[] activeKeys = new AnimationActiveKey[0];
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public WrapMode wrapMode;
        internal bool playing;
        internal bool fresh;

        public string name
        {
            get { return clip.name; }
        }

        public float length
        {
            get { return clip.length; }
        }
    }

    public class Animation : Behaviour
    {
        // Set from the prefab file: the default clip, every clip, and whether the default clip plays
        // when the object becomes active.
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        // Kept outside the component's fields so that a clone (Instantiate) gets states of its own.
        static readonly ConditionalWeakTable<Animation, List<AnimationState>> s_States =
            new ConditionalWeakTable<Animation, List<AnimationState>>();
        int m_PlayCount;

        List<AnimationState> States
        {
            get { return s_States.GetValue(this, a => a.MakeStates()); }
        }

        List<AnimationState> MakeStates()
        {
            List<AnimationState> states = new List<AnimationState>();
            List<AnimationClip> all = new List<AnimationClip>(clips ?? new AnimationClip[0]);
            if (clip != null && !all.Exists(c => c != null && c.name == clip.name))
            {
                all.Add(clip);
            }
            foreach (AnimationClip c in all)
            {
                if (c != null)
                {
                    WrapMode mode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
                    states.Add(new AnimationState { clip = c, wrapMode = mode });
                }
            }
            return states;
        }

        public AnimationState this[string name]
        {
            get { return States.Find(s => s.clip.name == name); }
        }

        public bool isPlaying
        {
            get { return States.Exists(s => s.playing); }
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            if (!state.playing)
            {
                Stop();
                state.playing = true;
                state.fresh = true;
            }
            else
            {
                // As Unity: the others stop, this one goes on without rewinding.
                States.ForEach(s => s.playing = s == state);
            }
            return true;
        }

        public void Stop()
        {
            m_PlayCount++;
            foreach (AnimationState s in States)
            {
                s.playing = false;
                s.time = 0f;
            }
        }

        void OnEnable()
        {
            if (playAutomatically && clip != null)
            {
                Play();
            }
        }

        void Update()
        {
            foreach (AnimationState state in States.ToArray())
            {
                if (state.playing)
                {
                    Advance(state, Time.deltaTime * state.speed);
                }
            }
        }

        // Moves the state's time on, applying the keys and sending the events passed: time in (from, to], or [0, to] just after Play.
        void Advance(AnimationState state, float delta)
        {
            int playCount = m_PlayCount;
            float length = state.clip.length;
            float from = state.fresh ? -1f : state.time;
            float to = state.time + delta;
            state.fresh = false;
            while (true)
            {
                state.time = Math.Min(to, length);
                foreach (AnimationActiveKey k in state.clip.activeKeys ?? new AnimationActiveKey[0])
                {
                    if (k.time > from && k.time <= state.time)
                    {
                        transform.Find(k.path).gameObject.SetActive(k.active);
                    }
                }
                foreach (AnimationEvent e in state.clip.events ?? new AnimationEvent[0])
                {
                    if (e.time > from && e.time <= state.time)
                    {
                        Fire(e);
                        if (playCount != m_PlayCount || !state.playing || !isActiveAndEnabled)
                        {
                            return; // a handler stopped or restarted the animation
                        }
                    }
                }
                if (to < length)
                {
                    return;
                }
                if (state.wrapMode != WrapMode.Loop || length <= 0f)
                {
                    if (state.wrapMode != WrapMode.ClampForever)
                    {
                        state.playing = false;
                        state.time = 0f;
                    }
                    return;
                }
                to -= length;
                from = -1f;
            }
        }

        // As Unity, the event's parameter is chosen by the receiving method's parameter type.
        void Fire(AnimationEvent e)
        {
            object arg = e.stringParameter;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = EngineLoop.FindMethods(mb.GetType(), e.functionName).Find(x => x.GetParameters().Length == 1);
                if (m == null)
                {
                    continue;
                }
                Type p = m.GetParameters()[0].ParameterType;
                if (p == typeof(int))
                {
                    arg = e.intParameter;
                }
                else if (p == typeof(float))
                {
                    arg = e.floatParameter;
                }
                else if (p == typeof(AnimationEvent))
                {
                    arg = e;
                }
                else if (p != typeof(string))
                {
                    arg = e.objectReferenceParameter;
                }
                break;
            }
            gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
