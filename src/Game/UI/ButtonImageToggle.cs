/*
 * Swaps one icon between on and off sprites when the sibling Button is clicked, and after each
 * flip calls the virtual OnClick hook for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class ButtonImageToggle : MonoBehaviour
	{
		[SerializeField] private Image icon;
		[SerializeField] private Sprite onState;
		[SerializeField] private Sprite offState;

		private Button _btn;

		/// <summary>
		/// Inspector-set starting state, applied in Awake.
		/// </summary>
		[SerializeField] private bool _isOff;

		public bool IsOff
		{
			get { return _isOff; }
		}

		#region Main methods
		private void Awake()
		{
			_btn = GetComponent<Button>();
			_btn.onClick.AddListener(OnBtnClick);
			CheckState();
		}

		private void OnBtnClick()
		{
			_isOff = !_isOff;
			CheckState();

			OnClick();
		}

		private void CheckState()
		{
			if (_isOff)
			{
				icon.sprite = offState;
			}
			else
			{
				icon.sprite = onState;
			}
		}

		/// <summary>
		/// Changes state without calling OnClick; SimulateClick instead flips and calls it.
		/// </summary>
		public void SetState(bool isOff)
		{
			_isOff = isOff;
			CheckState();
		}

		public virtual void OnClick()
		{
		}

		public void SimulateClick()
		{
			OnBtnClick();
		}

		#endregion
	}
}
