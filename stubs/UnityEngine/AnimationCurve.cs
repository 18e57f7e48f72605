// Stand-in for Unity's AnimationCurve and Keyframe: a curve through its keys, evaluated by straight lines
// between neighbouring keys (tangents are not kept) and held flat before the first and after the last key.
namespace UnityEngine
{
    public struct Keyframe
    {
        internal readonly float time;
        internal readonly float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] _Keys;

        /// <summary>Keys in increasing time.</summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            _Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
        }

        /// <summary>0 for a curve without keys.</summary>
        public float Evaluate(float time)
        {
            if (_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _Keys[0].time)
            {
                return _Keys[0].value;
            }
            for (int i = 1; i < _Keys.Length; i++)
            {
                Keyframe next = _Keys[i];
                if (time < next.time)
                {
                    Keyframe previous = _Keys[i - 1];
                    float t = (time - previous.time) / (next.time - previous.time);
                    return previous.value + (next.value - previous.value) * t;
                }
            }
            return _Keys[_Keys.Length - 1].value;
        }
    }
}
