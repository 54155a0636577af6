// Small working replacement for DOTween (DG.Tweening): the Transform tweens the scripts use, moving
// a value from where it is to its end over frame time, driven by the engine stand-in's frames.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // snapping rounds to whole units.
        public static void DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping)
        {
            float from = target.localPosition.y;
            Tween(target, duration, t =>
            {
                float y = Mathf.Lerp(from, endValue, t);
                target.localPosition = new Vector3(target.localPosition.x, snapping ? (float)Math.Round(y) : y, target.localPosition.z);
            });
        }

        public static void DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.rotation.eulerAngles;
            Tween(target, duration, t =>
            {
                Vector3 angles = Vector3.Lerp(from, endValue, t);
                target.rotation = Quaternion.Euler(angles.x, angles.y, angles.z);
            });
        }

        // The stand-in has no parent rotation, so local and world angles are the same.
        public static void DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            DORotate(target, endValue, duration);
        }

        // A duration of 0 sets the end at once.
        private static void Tween(Transform target, float duration, Action<float> apply)
        {
            float elapsed = 0;
            if (duration <= 0)
            {
                apply(1);
                return;
            }
            Engine.tweens.Add(() =>
            {
                if (target == null) return true;
                elapsed += Time.deltaTime;
                apply(Math.Min(1f, elapsed / duration));
                return elapsed >= duration;
            });
        }
    }
}
