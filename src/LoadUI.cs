/*
 * On start, opens an alert popup on the IntroCanvas canvas saying the installed game version is no
 * longer supported, with one button whose callback opens the game's store page and a push through
 * the popup navigation controller.
 */
using System;

using DG.Tweening;

using Game.Data;
using Game.UI;

using Garmerel.Utils;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.iOS;

public class LoadUI : MonoBehaviour
{
	public static bool IsGameIntroViewed;

	#region EditorInspectionFields
	[SerializeField] private VideoPlayer videoPlayer = null;
	[SerializeField] private GameObject videoObj = null;
	[SerializeField] private RenderTexture renderTexture = null;
	[SerializeField] private Button skipVideoBtn = null;
	[SerializeField] private Slider progressSlider = null;
	[SerializeField] private Text tooltipText = null;
	[SerializeField] private Text headerText = null;
	[SerializeField] private TooltipLibrary tooltipLib = null;
	#endregion

	private void Start()
	{
		// Resolves to Popups/AlertPopup because the name contains Popup; the cast relies on that
		// prefab's UIView being an AlertPopup.
		AlertPopup popup =  (AlertPopup) UIManager.Instance.Init("AlertPopup", canvasName:"IntroCanvas");
		popup.Load("Your game is outdated", 
			       "This version of Castaway is not supported anymore. Please get new version here - https://play.google.com/store/apps/details?id=com.garmerel.Castaway", 
			       "Get new version", 
			       new Action(OpenMarketPage));
		UIManager.Instance.PopupNavigationController.Push(popup, true, true);
	}

	private void OpenMarketPage()
	{
		// Uses the market URI scheme so the platform's store app handles the request.
		Application.OpenURL("market://details?id=com.garmerel.Castaway");
	}
}
