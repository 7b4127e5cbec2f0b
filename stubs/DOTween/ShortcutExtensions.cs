// Stand-in for DOTween (DG.Tweening): the Transform shortcuts and the UI (DOTween46) fade shortcut.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Linear step that lands exactly on b at progress 1.</summary>
        internal static float Lerp(float a, float b, float p)
        {
            return p >= 1f ? b : a + (b - a) * p;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Lerp(from, endValue, p);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = Lerp(from, endValue, p);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p => { Vector3 v = target.localPosition; v.x = Lerp(from, endValue, p); target.localPosition = v; };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return p => { Vector3 v = target.localPosition; v.y = Lerp(from, endValue, p); target.localPosition = v; };
            });
        }

        /// <summary>Turns each axis the shorter way round to the end angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 delta = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                return p => target.eulerAngles = p >= 1f ? endValue : from + delta * p;
            });
        }

        /// <summary>Swings the local rotation vibrato times, fading out, and ends at the start rotation.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // randomness is ignored in this stub, which swings along strength in a fixed sine.
            // DOTween shakes in randomized directions.
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                return p => target.localEulerAngles = p >= 1f ? from
                    : from + strength * (Mathf.Sin(p * vibrato * 2 * Mathf.PI) * (fadeOut ? 1f - p : 1f));
            });
        }

        private static float Shortest(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return p => { Color c = target.color; c.a = ShortcutExtensions.Lerp(from, endValue, p); target.color = c; };
            });
        }
    }
}
