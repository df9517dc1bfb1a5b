// Stand-in for UnityEngine's legacy Animation (Unity engine): clips by name with a length; a clip that doesn't loop stops at its end; a cross-fade lets the others play on for the fade length.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public class AnimationState
    {
        internal bool _playing;
        // seconds left until a clip being faded out stops (0: not fading)
        internal float _fadeOut;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            speed = 1f;
            wrapMode = clip.wrapMode;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public float length { get { return clip.length; } }
        public float speed { get; set; }
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour
    {
        private List<AnimationState> _states = new List<AnimationState>();

        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return Find(name); } }

        public bool isPlaying { get { return _states.Exists(s => s._playing); } }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = Find(name);
            return state != null ? state.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState old = Find(newName);
            if (old != null)
            {
                _states.Remove(old);
            }
            _states.Add(new AnimationState(clip, newName));
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = Find(name);
            return state != null && state._playing;
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = Find(animation);
            if (state == null)
            {
                return false;
            }
            return CrossFade(state, 0f);
        }

        public void CrossFade(string animation)
        {
            CrossFade(animation, 0.3f);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            AnimationState state = Find(animation);
            if (state != null)
            {
                CrossFade(state, fadeLength);
            }
        }

        // The other clips stop at once, or play on while they fade out (a fade already under way keeps its end).
        private bool CrossFade(AnimationState state, float fadeLength)
        {
            foreach (AnimationState other in _states)
            {
                if (other == state || !other._playing)
                {
                    continue;
                }
                if (fadeLength <= 0f)
                {
                    other._playing = false;
                    other._fadeOut = 0f;
                    other.time = 0f;
                }
                else if (other._fadeOut <= 0f || other._fadeOut > fadeLength)
                {
                    other._fadeOut = fadeLength;
                }
            }
            state._playing = true;
            state._fadeOut = 0f;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in _states)
            {
                state._playing = false;
                state._fadeOut = 0f;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                state._playing = false;
                state._fadeOut = 0f;
                state.time = 0f;
            }
        }

        private AnimationState Find(string name)
        {
            return _states.Find(s => s.name == name);
        }

        internal override void EngineTick(float deltaTime)
        {
            if (!enabled)
            {
                return;
            }
            foreach (AnimationState state in _states)
            {
                if (!state._playing)
                {
                    continue;
                }
                state.time += deltaTime * state.speed;
                WrapMode mode = state.wrapMode == WrapMode.Default ? wrapMode : state.wrapMode;
                bool faded = false;
                if (state._fadeOut > 0f)
                {
                    state._fadeOut -= deltaTime;
                    faded = state._fadeOut <= 0f;
                }
                if (faded || (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && state.time >= state.length))
                {
                    state._playing = false;
                    state._fadeOut = 0f;
                    state.time = 0f;
                }
            }
        }

        internal override void CopyStateFrom(Component from, Dictionary<Object, Object> map)
        {
            Animation source = (Animation)from;
            _enabled = source._enabled;
            wrapMode = source.wrapMode;
            _states = new List<AnimationState>();
            foreach (AnimationState state in source._states)
            {
                AnimationState copy = new AnimationState(state.clip, state.name);
                copy.speed = state.speed;
                copy.wrapMode = state.wrapMode;
                copy.time = state.time;
                copy._playing = state._playing;
                _states.Add(copy);
            }
        }
    }
}
