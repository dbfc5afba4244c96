/*
 * Popup view type shown and hidden through its CanvasGroup; closing plays the pop animation, and
 * when it ends the popup navigation controller pops this view and the OnAfterPopAnimComplete hook
 * runs. Load must precede Close for that completion handler to be attached.
 */
using Game.UI;
using Garmerel.Utils;
using Garmerel.Utils.Delegates.Shared;
using UnityEngine.UI;

namespace Game.UI
{
	public class Popup : UIView
	{
		public event VoidDelegate OnClosed;

		public override UIManager.UIType UiType
		{
			get { return UIManager.UIType.Popup; }
		}

		#region Main methods
		public override void Close()
		{
			// Close proceeds only when CloseFlag returns true.
			if(!CloseFlag())
				return;
			
			OnClose();
			PlayPopAnimation();
		}

		public override void Show(bool silent = false)
		{
			CanvasGroup.alpha = silent ? 0f : 1f;
			CanvasGroup.interactable = !silent;
			CanvasGroup.blocksRaycasts = !silent;
			PlayPushAnimation();
		}

		/// <summary>
		/// Hides instantly with no animation and does not pop the navigation controller.
		/// </summary>
		public override void Hide(bool silent = false)
		{
			CanvasGroup.alpha = 0f;
			CanvasGroup.interactable = false;
			CanvasGroup.blocksRaycasts = false;
		}

		/// <summary>
		/// Subscribes once however often Load runs; the handler removes itself when the pop
		/// animation ends.
		/// </summary>
		public override void Load(params object[] options)
		{
			OnLoad(options);
			OnPopAnimationComplete -= OnPopAnimComplete;
			OnPopAnimationComplete += OnPopAnimComplete;
		}

		private void OnPopAnimComplete()
		{
			OnPopAnimationComplete -= OnPopAnimComplete;
			UIManager.Instance.PopupNavigationController.Pop();
			OnAfterPopAnimComplete();
		}

		public override void Open(params object[] options)
		{
			Load(options);
			Show();
		}

		protected virtual void OnLoad(params object[] options)
		{
		}

		/// <summary>
		/// Raises OnClosed before the pop animation starts.
		/// </summary>
		protected virtual void OnClose()
		{
			if (OnClosed != null)
			{
				OnClosed();
			}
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

			// Escape only closes this popup when the popup controller reports at most one opened
			// view.
			if (UIManager.Instance.PopupNavigationController.OpenedViewAmount > 1)
			{
				return;
			}

			base.OnHandleEscape();
			Close();
		}
		#endregion
	}
}
