// Stand-in for DOTween's DOLocalMoveX/Y and SetUpdate: the end value is set at once (DOTween is not available here).
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Duration and snapping are ignored here; DOTween animates toward endValue over duration
        /// seconds.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.localPosition;
            p.x = endValue;
            target.localPosition = p;
            return new Tweener();
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.localPosition;
            p.y = endValue;
            target.localPosition = p;
            return new Tweener();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
    }
}
