/*
 * Full-screen view type with load, show, hide and close steps: Open runs Load (the OnLoad hook,
 * then OnLoadComplete) and then Show, while Hide either blanks the CanvasGroup at once or plays
 * the pop animation and blanks it on completion. Close runs the OnClose hook and destroys the
 * object.
 */
using System;

using Garmerel.Utils.Delegates.Shared;

using UnityEngine;

namespace Game.UI
{
	public class Panel : UIView
	{
		#region Main methods
		public event VoidDelegate OnShow;
		public event VoidDelegate OnLoadComplete;

		public UIPanelNavigationController NavigationController
		{
			get { return _navigationController; }
		}

		public Panel Root
		{
			get { return _root; }
			set { _root = value; }
		}

		public void SetNavigationController(UIPanelNavigationController navigationController)
		{
			// Also makes this panel the controller's root view, linking the two both ways.
			_navigationController = navigationController;
			_navigationController.rootView = this;
		}

		public override UIManager.UIType UiType
		{
			get { return UIManager.UIType.Panel; }
		}

		public override void Close()
		{
			OnClose();
			Destroy(gameObject);
		}

		public override void Show(bool silent = false)
		{
			// A silent show keeps the panel invisible and non-interactive but still raises OnShow
			// and plays the push animation.
			CanvasGroup.alpha = silent ? 0f : 1f;
			CanvasGroup.interactable = !silent;
			CanvasGroup.blocksRaycasts = !silent;

			if (OnShow != null)
			{
				OnShow();
			}

			UiTransition.PreInitPush();
			PlayPushAnimation();
		}

		public override void Hide(bool silent = false)
		{
			OnHide();

			if (silent)
			{
				CanvasGroup.alpha = 0f;
				CanvasGroup.interactable = false;
				CanvasGroup.blocksRaycasts = false;
			}
			else
			{
				// The handler removes itself when the animation ends, so it fires once per Hide.
				OnPopAnimationComplete += OnPopAnimComplete;
				PlayPopAnimation();
			}
		}

		public override void Load(params object[] options)
		{
			OnLoad(options);

			if (OnLoadComplete != null)
			{
				OnLoadComplete();
			}
		}

		private void OnPopAnimComplete()
		{
			OnPopAnimationComplete -= OnPopAnimComplete;
			CanvasGroup.alpha = 0f;
			CanvasGroup.interactable = false;
			CanvasGroup.blocksRaycasts = false;
		}

		public override void Open(params object[] options)
		{
			Load(options);
			Show(false);
		}

		protected virtual void OnLoad(params object[] options)
		{
		}

		protected virtual void OnClose()
		{
		}

		protected virtual void OnHide()
		{
		}

		public override void OnHandleEscape()
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			if (BlockHandleEscape)
			{
				return;
			}

			base.OnHandleEscape();

			// A custom escape action replaces the default Hide rather than running alongside it.
			if (CustomHandleEscape != null)
			{
				CustomHandleEscape();
			}
			else
			{
				Hide();
			}
		}
        #endregion
        #region Private fields
        private UIPanelNavigationController _navigationController;
        #endregion

        public Action CustomHandleEscape;

        private Panel _root;
    }
}
