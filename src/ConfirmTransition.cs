/*
 * Slides a confirmation view in from the right and out to the left while fading it, using DOTween
 * sequences built fresh each time Push or Pop is read.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;

public class ConfirmTransition : Transition
{
	#region EditorInspectionFields
	[SerializeField] private RectTransform _rootTransform;
	[SerializeField] private CanvasGroup _rootCanvasGroup;
	#endregion

	private float _targetRootTransformX;

	public override void Initialize()
	{
		// Must run before any Push: it captures the laid-out x as the slide target, then parks the
		// view at x 2000, fully transparent.
		_targetRootTransformX = _rootTransform.anchoredPosition.x;
		_rootCanvasGroup.alpha = 0f;
		_rootTransform.anchoredPosition = new Vector2(2000f, _rootTransform.anchoredPosition.y);
	}

	public override Sequence Push
	{
		get
		{
			Sequence sequence = DOTween.Sequence();
			sequence.Append(_rootTransform.DOAnchorPosX(_targetRootTransformX, 0.4f));
			sequence.Insert(0f, _rootCanvasGroup.DOFade(1f, sequence.Duration()));
			return sequence;
		}
	}

	public override Sequence Pop
	{
		get
		{
			Sequence sequence = DOTween.Sequence();
			sequence.Append(_rootTransform.DOAnchorPosX(-2000f, 0.4f));
			sequence.Insert(0f, _rootCanvasGroup.DOFade(0f, sequence.Duration()));
			return sequence;
		}
	}
}
