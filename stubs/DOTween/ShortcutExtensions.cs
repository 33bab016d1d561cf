// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions and its UI module);
// plain, written from what src/ calls. Each reads its start value when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // Every caller passes snapping false, so no value is snapped.
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        // The one-axis moves leave the other axes to whatever else moves them meanwhile.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position.y,
                y => target.position = new Vector3(target.position.x, y, target.position.z), endValue);
        }

        // FastBeyond360 (the only mode src/ uses) goes straight to the angles given.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        // Moves straight to endValue while the height follows numJumps arcs of jumpPower; ends at endValue.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // This returns a single Tweener, whereas DOTween's DOLocalJump returns a Sequence.
            // Each jump here is one parabola, 4 × jumpPower × q × (1 − q). With jumpPower 2, the
            // height peaks at 2 when q is 0.5 and is back to 0 when q wraps to 0.
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    float q = p * numJumps % 1f;
                    float height = p >= 1f ? 0f : 4f * jumpPower * q * (1f - q);
                    target.localPosition = Lerp(start, endValue, p) + new Vector3(0f, height, 0f);
                };
            });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength)
        {
            return Shake(target, duration, strength, 10, true, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            // The randomness argument is ignored here: each axis gets its own offset drawn between
            // −strength and +strength. DOTween uses randomness to vary the direction of each
            // shake.
            return Shake(target, duration, strength, vibrato, fadeOut, () => target.localEulerAngles, v => target.localEulerAngles = v);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, duration, () => target.alpha, a => target.alpha = a, endValue);
        }

        private static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            return new Tweener(target, duration, () =>
            {
                float start = get();
                return p => set(Lerp(start, endValue, p));
            });
        }

        private static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                return p => set(Lerp(start, endValue, p));
            });
        }

        // A new random offset vibrato times a second, shrinking to nothing when fadeOut is set;
        // at the end the value is back at its start.
        private static Tweener Shake(UnityEngine.Object target, float duration, Vector3 strength, int vibrato, bool fadeOut, Func<Vector3> get, Action<Vector3> set)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                int segment = -1;
                Vector3 offset = Vector3.zero;
                return p =>
                {
                    int now = (int)(p * duration * vibrato);
                    if (now != segment)
                    {
                        segment = now;
                        float scale = fadeOut ? 1f - p : 1f;
                        offset = new Vector3(strength.x * Rand() * scale, strength.y * Rand() * scale, strength.z * Rand() * scale);
                    }
                    set(p >= 1f ? start : start + offset);
                };
            });
        }

        private static float Rand()
        {
            return UnityEngine.Random.Range(-1f, 1f);
        }

        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }
    }
}
