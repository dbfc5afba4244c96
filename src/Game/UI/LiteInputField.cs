/*
 * Input field that replaces its end-edit and value-changed events with its own, and strips
 * everything but letters and digits from the text on each change.
 */
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace Game.UI
{
	public class LiteInputField : InputField
	{
		private SubmitEvent _submitEvent;
		private OnChangeEvent _changeEvent;

		protected override void Awake()
		{
			_submitEvent = new SubmitEvent();
			_submitEvent.AddListener(OnEndEdit);
			onEndEdit = _submitEvent;
			_changeEvent = new OnChangeEvent();
			_changeEvent.AddListener(OnValueChanged);
			onValueChanged = _changeEvent;
		}

		protected override void OnDestroy()
		{
			_submitEvent.RemoveListener(OnEndEdit);
			_changeEvent.RemoveListener(OnValueChanged);
		}

		private void OnValueChanged(string input)
		{
			text = ToAlphaNumeric(input);
		}

		private void OnEndEdit(string input)
		{
		}

		private string ToAlphaNumeric(string val)
		{
			// Matches runs of characters that are neither Unicode letters nor numbers, so "ab-1 c"
			// becomes "ab1c".
			string pattern = @"[^\p{L}\p{N}]+";
			Regex r = new Regex(pattern);
			//this will remove any character that are not alphanumeric
			return r.Replace(val, string.Empty);
		}
	}
}
