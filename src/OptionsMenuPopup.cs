/*
 * Options popup whose toggles write straight into the user settings as they change; the resume
 * button only closes it.
 */
using DG.Tweening;
using Game.UI;
using Garmerel.Utils.Delegates;
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuPopup : Popup
{

	[SerializeField] private Toggle _postEffectToggle;
	[SerializeField] private Toggle _shadowsToggle;
	[SerializeField] private Button _resumeButton;

	public override void Load(params object[] options)
	{
		base.Load();
	}
	
	public override void OnRegister()
	{
		base.OnRegister();

		_postEffectToggle.onValueChanged.AddListener(OnChanged_PostEffect);
		_shadowsToggle.onValueChanged.AddListener(OnChanged_Shadows);
		_resumeButton.onClick.AddListener(ApplySettings);
		
		// The listeners are already attached, so setting isOn here fires them whenever the stored
		// value differs from the toggle's current state, which also reapplies the shadow quality.
		_shadowsToggle.isOn = App.Instance.UserSettings.isShadowsOn;
		_postEffectToggle.isOn = App.Instance.UserSettings.isPostProcessingOn;
	}
	
	public override void OnUnregister()
	{
		base.OnUnregister();
		
		_postEffectToggle.onValueChanged.RemoveListener(OnChanged_PostEffect);
		_shadowsToggle.onValueChanged.RemoveListener(OnChanged_Shadows);
		_resumeButton.onClick.RemoveListener(ApplySettings);
	}

	private void ApplySettings()
	{
		// Settings are applied on each toggle change, so resuming only has to close.
		Close();
	}

	private void OnChanged_PostEffect(bool isOn)
	{
		Debug.Log("OnChanged_PostEffect : " + isOn);
		App.Instance.UserSettings.isPostProcessingOn = isOn;
	}

	private void OnChanged_Shadows(bool isOn)
	{
		Debug.Log("OnChanged_Shadows : " + isOn);
		App.Instance.UserSettings.isShadowsOn = isOn;
		// Turning shadows on selects hard shadows only; turning them off disables them.
		QualitySettings.shadows = isOn ? ShadowQuality.HardOnly : ShadowQuality.Disable;
	}
}
