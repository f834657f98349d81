// Part of the stand-in for Unity 4's UnityEngine: AnimationCurve and Keyframe, with straight lines between keys (no tangents, wrap modes or key editing).
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Keys;

        public AnimationCurve() { m_Keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])Keys.Clone(); }
            set
            {
                m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time));
            }
        }

        private Keyframe[] Keys { get { return m_Keys ?? (m_Keys = new Keyframe[0]); } }

        public int length { get { return Keys.Length; } }

        public Keyframe this[int index] { get { return Keys[index]; } }

        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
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
