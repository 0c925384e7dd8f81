// Stand-in for the engine's UnityEngine.Gradient: colour and alpha keys blended linearly by time.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = (GradientColorKey[])value.Clone(); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = (GradientAlphaKey[])value.Clone(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>
        /// Evaluate always blends linearly between keys, because this stub has no mode setting.
        /// Unity's Gradient also has a fixed mode, in which the colour steps from key to key.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(m_ColorKeys, time, k => k.time, (a, b, t) => Color.Lerp(a.color, b.color, t), k => k.color);
            c.a = Blend(m_AlphaKeys, time, k => k.time, (a, b, t) => Mathf.Lerp(a.alpha, b.alpha, t), k => k.alpha);
            return c;
        }

        private static TValue Blend<TKey, TValue>(TKey[] keys, float time, Func<TKey, float> timeOf, Func<TKey, TKey, float, TValue> lerp, Func<TKey, TValue> valueOf)
        {
            if (keys.Length == 0) return default(TValue);
            TKey[] sorted = (TKey[])keys.Clone();
            Array.Sort(sorted, (a, b) => timeOf(a).CompareTo(timeOf(b)));
            if (time <= timeOf(sorted[0])) return valueOf(sorted[0]);
            for (int i = 1; i < sorted.Length; i++)
            {
                if (time <= timeOf(sorted[i]))
                {
                    float span = timeOf(sorted[i]) - timeOf(sorted[i - 1]);
                    return lerp(sorted[i - 1], sorted[i], span > 0f ? (time - timeOf(sorted[i - 1])) / span : 1f);
                }
            }
            return valueOf(sorted[sorted.Length - 1]);
        }
    }
}
