// Part of the stand-in for Unity 4's UnityEngine: AnimationCurve and Keyframe, with straight lines between keys (no tangents, wrap modes or key editing).
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Keys = new Keyframe[0];

        public int length { get { return m_Keys.Length; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            int n = k.Length;
            if (n == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[n - 1].time) return k[n - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float span = b.time - a.time;
            return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
        }
    }
}
