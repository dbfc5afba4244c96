/*
 * Shows a two-button confirmation popup whose title, description and button labels come from the
 * Load options, and reports the choice through a bool callback after closing itself.
 */
using System;
using Game.UI;
using Garmerel.Utils.Delegates;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopup : Popup
{
	#region Main methods
	public override void Load(params object[] options)
	{
		base.Load();
		// Expects five options in order: title, description, an Action<bool> that may be null,
		// cancel label, confirm label.
		_title.text = (string) options[0];
		_description.text = (string) options[1];
		Action<bool> callback = (Action<bool>) options[2];
		// The previous Load's handlers go first, so a reused popup runs only the latest callback.
		_confirmBtn.RemoveListeners();
		_cancelBtn.RemoveListeners();
		// Closes first, then reports true; the cancel handler reports false.
		_confirmBtn.OnClick += () =>
		{
			Close();
			if (callback != null)
				callback(true);
		};
		_cancelBtn.OnClick += () =>
		{
			Close();
			if (callback != null)
				callback(false);
		};
		_cancelLabel.text = (string) options[3];
		_confirmLabel.text = (string) options[4];
	}
	#endregion
	#region EditorInspectionFields
	[SerializeField] private Text _title;
	[SerializeField] private Text _description;
	[SerializeField] private LiteButton _confirmBtn;
	[SerializeField] private Text _confirmLabel;
	[SerializeField] private LiteButton _cancelBtn;
	[SerializeField] private Text _cancelLabel;
	#endregion
}
