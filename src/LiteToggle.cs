/*
 * Toggle using the DOTween animation type whose on and off animations are empty sequences, so
 * switching shows no tween.
 */
using DG.Tweening;
using Game.UI;

public class LiteToggle : UIToggle
{
	private const float DELAY = 0.16f;

	public override EUIAnimationType UiAnimationType
	{
		get { return EUIAnimationType.DoTween; }
	}

	public override object OffAnimation
	{
		get
		{
			return DOTween.Sequence();
		}
	}

	public override object OnAnimation
	{
		get
		{
			return DOTween.Sequence();
		}
	}
}
