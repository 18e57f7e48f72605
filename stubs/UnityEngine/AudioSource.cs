// Stand-in for Unity's AudioClip and AudioSource. Nothing is heard: a clip has a name and a length (1 s
// unless set, so a blank placeholder clip is playable), and a source plays its clip on unscaled time
// (Time.realtimeSinceStartup, as audio ignores the time scale) for the clip's length after Play, or until
// Stop; a looping source plays until Stop.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>In seconds.</summary>
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        private bool _Playing;
        private float _StartTime;
        private float _StartOffset;

        public float volume { get; set; } = 1f;

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                Refresh();
                if (!_Playing)
                {
                    return _StartOffset;
                }
                float elapsed = _StartOffset + (Time.realtimeSinceStartup - _StartTime);
                return loop && clip.length > 0f ? elapsed % clip.length : elapsed;
            }
            set
            {
                Refresh();
                _StartOffset = value;
                _StartTime = Time.realtimeSinceStartup;
            }
        }

        public AudioClip clip { get; set; }

        public bool isPlaying
        {
            get
            {
                Refresh();
                return _Playing;
            }
        }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public int priority { get; set; } = 128;

        /// <summary>Plays the clip from its start; without a clip nothing plays.</summary>
        public void Play()
        {
            _Playing = clip != null;
            _StartOffset = 0f;
            _StartTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            _Playing = false;
            _StartOffset = 0f;
        }

        private void Refresh()
        {
            if (!_Playing)
            {
                return;
            }
            if (clip == null)
            {
                Stop();
            }
            else if (!loop && _StartOffset + (Time.realtimeSinceStartup - _StartTime) + 1e-5f >= clip.length)
            {
                Stop();
            }
        }
    }
}
