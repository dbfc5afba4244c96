/*
 * Toggle that shows the text matching its state and slides the icon to x -62 for off or 62 for on
 * over 0.16 seconds.
 */
using DG.Tweening;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class LiteToggleText : UIToggle
{
	#region EditorInspectionFields
	[SerializeField] private Text _offText;
	[SerializeField] private Text _onText;
	#endregion

	public override EUIAnimationType UiAnimationType
	{
		get { return EUIAnimationType.DoTween; }
	}

	private const float DELAY = 0.16f;

	public override object OffAnimation
	{
		get
		{
			// The text swap happens when the getter is read, before the returned sequence plays.
			_onText.enabled = false;
			_offText.enabled = true;
			Sequence seq = DOTween.Sequence();
			seq.Append(Icon.rectTransform.DOAnchorPosX(-62, DELAY));
			return seq;
		}
	}

	public override object OnAnimation
	{
		get
		{
			_offText.enabled = false;
			_onText.enabled = true;
			Sequence seq = DOTween.Sequence();
			seq.Append(Icon.rectTransform.DOAnchorPosX(62, DELAY));
			return seq;
		}
	}
}
