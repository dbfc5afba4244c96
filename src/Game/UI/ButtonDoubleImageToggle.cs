/*
 * Flips two icons between their on and off sprites together each time the Button on the same
 * object is clicked; SetState sets the state directly without a click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class ButtonDoubleImageToggle : MonoBehaviour
	{
		[SerializeField] private Image icon1;
		[SerializeField] private Sprite onState1;
		[SerializeField] private Sprite offState1;
		[SerializeField] private Image icon2;
		[SerializeField] private Sprite onState2;
		[SerializeField] private Sprite offState2;

		private Button _btn;

		/// <summary>
		/// Serialized so the starting state can be set in the Inspector; Awake applies it.
		/// </summary>
		[SerializeField] private bool _isOff;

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
		}

		private void CheckState()
		{
			if (_isOff)
			{
				icon1.sprite = offState1;
				icon2.sprite = offState2;
			}
			else
			{
				icon1.sprite = onState1;
				icon2.sprite = onState2;
			}
		}

		public void SetState(bool isOff)
		{
			_isOff = isOff;
			CheckState();
		}
		#endregion
	}
}
