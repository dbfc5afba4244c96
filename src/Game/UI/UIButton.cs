/*
 * Base for buttons that play an animation on click and raise OnClick afterwards; subclasses supply
 * the animation type and the animation object. The Unity Button's click is routed to OnClickAction
 * in Awake, and OnDestroy detaches it and drops all subscribers.
 */
using System.Collections;

using Game.UI;

using Garmerel.Utils.Delegates.Shared;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game.UI
{
    public abstract class UIButton : MonoBehaviour, IButton
	{
		#region Main methods
		public RectTransform RectTransform
		{
			get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
		}

		private void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
			_btn = GetComponent<Button>();
			_btn.onClick.AddListener(OnClickAction);
		}

		private void OnDestroy()
		{
			_btn.onClick.RemoveListener(OnClickAction);
			OnClick = null;
		}

		public event VoidDelegate OnClick;

		/// <summary>
		/// Refetches the RectTransform and Button, then raises OnConfigured.
		/// </summary>
		public void Configure()
		{
			_rectTransform = GetComponent<RectTransform>();
			_btn = GetComponent<Button>();
			if (OnConfigured != null)
			{
				OnConfigured();
			}
		}

		public abstract EUIAnimationType UiAnimationType { get; }
		public abstract object Animation { get; }

		public void SetAvailableFlag(bool flag)
		{
			_btn.interactable = flag;
		}

		/// <summary>
		/// Clears every OnClick subscriber, so callers can rebind a reused button.
		/// </summary>
		public void RemoveListeners()
		{
			OnClick = null;
		}

		internal void OnClickAction()
		{
			switch (UiAnimationType)
			{
				case EUIAnimationType.None:
					OnAnimationComplete();
					break;
				case EUIAnimationType.DoTween:
					Sequence seq = (Sequence)Animation;
					// A negative ReactTime waits for the sequence to finish; otherwise OnClick
					// fires after ReactTime seconds whatever the sequence length, e.g. 0.25 s into
					// a 0.5 s tween.
					if (ReactTime < 0f)
					{
						seq.OnComplete(OnAnimationComplete);
					}
					else
					{
						StartCoroutine(OnAnimationCompleteE(ReactTime));
					}
					seq.Play();
					break;
				// The Unity animation type raises no OnClick.
				case EUIAnimationType.Unity:
					break;
			}
		}

		internal IEnumerator OnAnimationCompleteE(float delay)
		{
			yield return new WaitForSeconds(delay);
			OnAnimationComplete();
		}

		internal void OnAnimationComplete()
		{
			if (OnClick != null)
			{
				OnClick();
			}
		}
        #endregion
        #region Private fields
        private Button _btn;
        private RectTransform _rectTransform;
        #endregion
        public float ReactTime = 0.25f;
		public bool OffEventSystemOnClick = true;
		public string SfxId = "menu_click";

		public VoidDelegate OnConfigured;
	}
}
