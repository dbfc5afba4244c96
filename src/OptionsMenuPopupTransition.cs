using DG.Tweening;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the configured push and pop effects on the root with linear easing.
/// </summary>
public class OptionsMenuPopupTransition : Transition
{
    [SerializeField]
    private RectTransform _rootTransform;
    [SerializeField]
    private CanvasGroup _rootCanvasGroup;
    
    public override void Initialize()
    {
       
    }

    public override Sequence Push
    {
        get
        {
            // The effect is chosen before each animation is requested, so Push and Pop each build
            // a fresh sequence.
            SetAnimationEffect(PushEffectType);
            var animation = (Sequence) Effect.GetAnimation(EUIAnimationType.DoTween, _rootCanvasGroup, _rootTransform);
            animation.SetEase(Ease.Linear);
            return animation;
        }
    }

    public override Sequence Pop
    {
        get
        {
            SetAnimationEffect(PopEffectType);
            var animation = (Sequence) Effect.GetAnimation(EUIAnimationType.DoTween, _rootCanvasGroup, _rootTransform);
            animation.SetEase(Ease.Linear);
            return animation;
        }
    }
}
