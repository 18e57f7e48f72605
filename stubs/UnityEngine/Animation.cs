// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, TrackedReference and Animator.
// Nothing is posed: an Animation holds its clips by name, and a state plays on game time (Time.time) for
// its clip's length from the time it starts at, then stops and rewinds, so code that waits for an
// animation goes on. A clip has a name and a length (0.5 s unless set). An Animator keeps the state it was
// told to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class TrackedReference
    {
    }

    public sealed class AnimationClip : Object
    {
        public float frameRate { get; set; } = 60f;

        /// <summary>In seconds.</summary>
        public float length { get; set; } = 0.5f;
    }

    public sealed class AnimationState : TrackedReference
    {
        private float _StartOffset;
        private float _StartTime;
        private bool _Playing;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        internal AnimationClip clip { get; }

        public string name { get; set; }

        public float length
        {
            get { return clip.length; }
        }

        /// <summary>Seconds into the clip; while queued it stays at its start.</summary>
        public float time
        {
            get
            {
                Refresh();
                return _Playing ? _StartOffset + Mathf.Max(0f, Time.time - _StartTime) : _StartOffset;
            }
            set
            {
                Refresh();
                _StartOffset = value;
                if (!_Playing || _StartTime < Time.time)
                {
                    _StartTime = Time.time;
                }
            }
        }

        internal bool isPlaying
        {
            get
            {
                Refresh();
                return _Playing;
            }
        }

        /// <summary>The game time at which the clip reaches its end.</summary>
        internal float endTime
        {
            get { return _StartTime + length - _StartOffset; }
        }

        /// <summary>Starts at startTime (now or later), from the current time into the clip.</summary>
        internal void Play(float startTime)
        {
            _Playing = true;
            _StartTime = startTime;
        }

        internal void Stop()
        {
            _Playing = false;
            _StartOffset = 0f;
        }

        internal void Refresh()
        {
            // With WaitForSeconds' tolerance, so a clip ends in the frame a wait of its length ends.
            if (_Playing && Time.time + 1e-5f >= endTime)
            {
                Stop();
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        private StateSet _States;

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.isPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>null when no clip has the name.</summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        /// <summary>Brings every state up to the current time (states that have reached their end stop).</summary>
        public void Sample()
        {
            foreach (AnimationState state in States())
            {
                state.Refresh();
            }
        }

        /// <summary>Stops the other clips; a clip already playing goes on without rewinding.</summary>
        public bool Play(string animation)
        {
            AnimationState played = this[animation];
            if (played == null)
            {
                return false;
            }
            foreach (AnimationState state in States())
            {
                if (state != played)
                {
                    state.Stop();
                }
            }
            if (!played.isPlaying)
            {
                played.Play(Time.time);
            }
            return true;
        }

        /// <summary>Nothing is blended, so this plays the clip as Play does.</summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>Nothing is blended, so this queues the clip as PlayQueued does.</summary>
        public AnimationState CrossFadeQueued(string animation)
        {
            return PlayQueued(animation);
        }

        /// <summary>Plays the clip from its start once every playing clip has ended; null for a missing clip.</summary>
        public AnimationState PlayQueued(string animation)
        {
            AnimationState queued = this[animation];
            if (queued == null)
            {
                return null;
            }
            float startTime = Time.time;
            foreach (AnimationState state in States())
            {
                if (state.isPlaying && state.endTime > startTime)
                {
                    startTime = state.endTime;
                }
            }
            queued.Stop();
            queued.Play(startTime);
            return queued;
        }

        /// <summary>null when no clip has the name.</summary>
        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        /// <summary>
        /// The states belong to this component; a copy made by Instantiate gets its own states with the
        /// same clips and names, stopped.
        /// </summary>
        private List<AnimationState> States()
        {
            if (_States == null || _States.owner != this)
            {
                StateSet states = new StateSet(this);
                if (_States != null)
                {
                    foreach (AnimationState state in _States.states)
                    {
                        states.states.Add(new AnimationState(state.clip, state.name));
                    }
                }
                _States = states;
            }
            return _States.states;
        }

        private sealed class StateSet
        {
            internal readonly Animation owner;
            internal readonly List<AnimationState> states = new List<AnimationState>();

            internal StateSet(Animation owner)
            {
                this.owner = owner;
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        private string _State;

        /// <summary>Nothing is posed; the state's name is kept.</summary>
        public void Play(string stateName)
        {
            _State = stateName;
        }
    }
}
