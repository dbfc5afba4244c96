// Plain stand-in for DOTween's shortcut extensions (DG.Tweening): fades, scale and anchored position tweens.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                var from = target.color.a;
                return p =>
                {
                    var c = target.color;
                    c.a = from + (endValue - from) * p;
                    target.color = c;
                };
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                var from = target.alpha;
                return p => target.alpha = from + (endValue - from) * p;
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                var from = target.localScale;
                return p => target.localScale = from + (endValue - from) * p;
            });
        }

        /// <summary>
        /// DOTween's DOAnchorPosX also takes an optional snapping flag; this one has none.
        /// </summary>
        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                var from = target.anchoredPosition.x;
                return p => target.anchoredPosition = new Vector2(from + (endValue - from) * p, target.anchoredPosition.y);
            });
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                var from = target.anchoredPosition.y;
                return p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, from + (endValue - from) * p);
            });
        }
    }
}
