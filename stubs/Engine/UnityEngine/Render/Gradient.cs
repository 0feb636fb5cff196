// Stand-in for the Unity engine: UnityEngine.Gradient with its colour and alpha keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys =
        {
            new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f)
        };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys =
        {
            new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f)
        };

        // As in Unity, the getters hand out copies.
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = Sorted(value, k => k.time); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        // Linear blend between the keys around the time.
        public Color Evaluate(float time)
        {
            Color result = Color.white;
            int c = Segment(m_ColorKeys.Length, i => m_ColorKeys[i].time, time, out float tc);
            if (c >= 0)
            {
                GradientColorKey a = m_ColorKeys[Mathf.Max(c - 1, 0)];
                GradientColorKey b = m_ColorKeys[c];
                result = Color.Lerp(a.color, b.color, tc);
            }
            int al = Segment(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, time, out float ta);
            result.a = al >= 0 ? Mathf.Lerp(m_AlphaKeys[Mathf.Max(al - 1, 0)].alpha, m_AlphaKeys[al].alpha, ta) : 1f;
            return result;
        }

        // Index of the first key at or after the time (the last key past the end), and the blend factor from the key before it.
        private static int Segment(int count, Func<int, float> timeOf, float time, out float t)
        {
            t = 0f;
            if (count == 0)
            {
                return -1;
            }
            for (int i = 0; i < count; i++)
            {
                if (time <= timeOf(i))
                {
                    if (i > 0)
                    {
                        float span = timeOf(i) - timeOf(i - 1);
                        t = span > 0f ? (time - timeOf(i - 1)) / span : 1f;
                    }
                    return i;
                }
            }
            t = 1f;
            return count - 1;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> timeOf)
        {
            T[] copy = keys != null ? (T[])keys.Clone() : new T[0];
            Array.Sort(copy, (x, y) => timeOf(x).CompareTo(timeOf(y)));
            return copy;
        }
    }
}
