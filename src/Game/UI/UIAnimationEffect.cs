/*
 * Asset that stores alpha, position and scale from/to/duration settings and turns them into a
 * DOTween sequence. GetAnimation applies the start state to the view immediately, then returns a
 * sequence whose tweens all begin at time zero; it returns null for non-DoTween types or effects
 * outside the handled groups.
 */
using UnityEngine;

using DG.Tweening;

namespace Game.UI
{
	[CreateAssetMenuAttribute(menuName = "LiteUI/Animation Effect", fileName = "UIAnimEffect", order = 1)]
	public class UIAnimationEffect : ScriptableObject
	{
		public EUIAnimationEffect animationEffect;

		[Space]
		[SerializeField]
		private AlphaField _alpha;
		[SerializeField]
		private VectorField _position;
		[SerializeField]
		private VectorField _scale;

		/// <summary>
		/// Only position is exposed; alpha and scale are read just inside GetAnimation.
		/// </summary>
		public VectorField Position { get { return _position; } }

		[System.Serializable]
		public struct AlphaField
		{
			public float from;
			public float to;
			public float duration;
		}

		[System.Serializable]
		public struct VectorField
		{
			public Vector3 from;
			public Vector3 to;
			public float duration;
		}

		public object GetAnimation(EUIAnimationType animationType, CanvasGroup canvasGroup, RectTransform contentRoot)
		{
			object anim = null;
			if (animationType == EUIAnimationType.DoTween)
			{
				var seq = DOTween.Sequence();
				if (animationEffect == EUIAnimationEffect.ZoomIn || animationEffect == EUIAnimationEffect.ZoomOut || animationEffect == EUIAnimationEffect.ZoomBack)
				{
					// Zoom effects recentre x, then fade and scale in parallel; the sequence lasts
					// as long as the longer of the two durations.
					contentRoot.anchoredPosition = new Vector2(0, contentRoot.anchoredPosition.y);
					canvasGroup.alpha = _alpha.from;
					contentRoot.transform.localScale = _scale.from;
					seq.Insert(0, canvasGroup.DOFade(_alpha.to, _alpha.duration));
					seq.Insert(0, contentRoot.DOScale(_scale.to, _scale.duration));
					anim = seq;
				}
				else if (animationEffect == EUIAnimationEffect.SlideLeft || animationEffect == EUIAnimationEffect.SlideRight || animationEffect == EUIAnimationEffect.SlideLeftToCenter ||
				         animationEffect == EUIAnimationEffect.SlideRightToCenter)
				{
					// Horizontal slides use only the x of from and to: from.x 800, to.x 0,
					// duration 0.3 moves the content from 800 to 0 in 0.3 s with y unchanged.
					contentRoot.anchoredPosition = new Vector2(_position.from.x, contentRoot.anchoredPosition.y);
					seq.Insert(0, contentRoot.DOAnchorPosX(_position.to.x, _position.duration));
					anim = seq;
				}
				else if (animationEffect == EUIAnimationEffect.SlideUp || animationEffect == EUIAnimationEffect.SlideDown)
				{
					contentRoot.anchoredPosition = new Vector2(contentRoot.anchoredPosition.x, _position.from.y);
					seq.Insert(0, contentRoot.DOAnchorPosY(_position.to.y, _position.duration));
					anim = seq;
				}
			}

			return anim;
		}
	}
}
