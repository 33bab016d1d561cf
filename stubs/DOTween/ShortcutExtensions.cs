// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions and its UI module);
// plain, written from what src/ calls. Each reads its start value when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random();

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Lerp(start, endValue, p);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p => target.localPosition = Snap(Lerp(start, endValue, p), snapping);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    target.localPosition = Snap(new Vector3(Lerp(start, endValue, p), v.y, v.z), snapping);
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localPosition.y;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    target.localPosition = Snap(new Vector3(v.x, Lerp(start, endValue, p), v.z), snapping);
                };
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return p => target.position = Snap(Lerp(start, endValue, p), snapping);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.position.y;
                return p =>
                {
                    Vector3 v = target.position;
                    target.position = Snap(new Vector3(v.x, Lerp(start, endValue, p), v.z), snapping);
                };
            });
        }

        // Fast takes the shortest way round on each axis; FastBeyond360 goes straight to the angles given.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                Vector3 end = endValue;
                if (mode == RotateMode.Fast)
                    end = new Vector3(start.x + Shortest(start.x, end.x), start.y + Shortest(start.y, end.y), start.z + Shortest(start.z, end.z));
                return p => target.localEulerAngles = Lerp(start, end, p);
            });
        }

        // Moves straight to endValue while the height follows numJumps arcs of jumpPower; ends at endValue.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    float q = p * numJumps % 1f;
                    float height = p >= 1f ? 0f : 4f * jumpPower * q * (1f - q);
                    Vector3 v = Lerp(start, endValue, p);
                    target.localPosition = Snap(new Vector3(v.x, v.y + height, v.z), snapping);
                };
            });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                Func<float, Vector3> offset = Shake(duration, strength, vibrato, fadeOut);
                return p => target.localPosition = Snap(Add(start, offset(p)), snapping);
            });
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                Func<float, Vector3> offset = Shake(duration, strength, vibrato, fadeOut);
                return p => target.localEulerAngles = Add(start, offset(p));
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, Lerp(start, endValue, p));
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.alpha;
                return p => target.alpha = Lerp(start, endValue, p);
            });
        }

        // A shake picks a new random offset vibrato times a second, shrinking to nothing when
        // fadeOut is set; at the end (p = 1) the offset is zero, so the target is back at its start.
        private static Func<float, Vector3> Shake(float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            int segment = -1;
            Vector3 current = new Vector3(0f, 0f, 0f);
            return p =>
            {
                if (p >= 1f)
                    return new Vector3(0f, 0f, 0f);
                int now = (int)(p * duration * vibrato);
                if (now != segment)
                {
                    segment = now;
                    float scale = fadeOut ? 1f - p : 1f;
                    current = new Vector3(strength.x * Rand() * scale, strength.y * Rand() * scale, strength.z * Rand() * scale);
                }
                return current;
            };
        }

        private static float Rand()
        {
            return (float)(shakeRandom.NextDouble() * 2.0 - 1.0);
        }

        private static float Shortest(float InFrom, float InTo)
        {
            float delta = (InTo - InFrom) % 360f;
            if (delta > 180f)
                delta -= 360f;
            else if (delta < -180f)
                delta += 360f;
            return delta;
        }

        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        private static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            if (!snapping)
                return v;
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }
    }
}
