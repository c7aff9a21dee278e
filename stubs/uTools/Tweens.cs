// Stand-in for the uTools tween library: Tweener runs a tween over its duration after its delay
// (scaled time), Once or as a Loop; TweenAlpha fades the Graphics under its object and
// TweenRotation turns its transform. A Once tween samples its end, disables itself and calls onFinished.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
    public abstract class Tweener : MonoBehaviour
    {
        public enum Style { Once, Loop }
        public Style style = Style.Once;
        public float duration = 1f, delay;
        public readonly UnityEvent onFinished = new UnityEvent();
        float m_Time;

        protected static T Begin<T>(GameObject go, float duration, float delay) where T : Tweener
        {
            var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
            tween.duration = duration; tween.delay = delay; tween.m_Time = 0; tween.style = Style.Once;
            tween.enabled = true;
            return tween;
        }

        void Update()
        {
            m_Time += Time.deltaTime;
            if (m_Time < delay) return;
            float t = duration <= 0 ? 1f : (m_Time - delay) / duration;
            if (style == Style.Once && t >= 1f)
            {
                Sample(1f);
                enabled = false;
                onFinished.Invoke();
                return;
            }
            Sample(t % 1f);
        }

        protected abstract void Sample(float factor);
    }

    public class TweenAlpha : Tweener
    {
        public float from = 1f, to = 1f;

        public static TweenAlpha Begin(GameObject go, float from, float to, float duration, float delay)
        {
            var tween = Begin<TweenAlpha>(go, duration, delay);
            tween.from = from; tween.to = to;
            tween.Sample(0f);
            return tween;
        }

        protected override void Sample(float factor)
        {
            foreach (var g in GetComponentsInChildren<Graphic>(true))
            {
                var c = g.color;
                c.a = Mathf.Lerp(from, to, factor);
                g.color = c;
            }
        }
    }

    public class TweenRotation : Tweener
    {
        public Vector3 from, to;

        public static TweenRotation Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
        {
            var tween = Begin<TweenRotation>(go, duration, delay);
            tween.from = from; tween.to = to;
            return tween;
        }

        protected override void Sample(float factor) => transform.localEulerAngles = from + (to - from) * factor;
    }
}
