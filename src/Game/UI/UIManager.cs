/*
 * Singleton that creates UI views from Resources prefabs: Init picks a Panels or Popups folder
 * from the name, instantiates the prefab hidden through its CanvasGroup under a canvas found by
 * name, and returns its UIView. It also owns the popup navigation controller, created in OnAwake.
 */
using UnityEngine;
using Garmerel.Utils;
using Object = UnityEngine.Object;

namespace Game.UI
{
	public class UIManager : Singleton<UIManager>
	{
		public enum UIType
		{
			Panel,
			Popup
		}

		#region Main methods
		public UIPopupNavigationController PopupNavigationController
		{
			get { return _popupNavigationController; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();

			_popupNavigationController = new UIPopupNavigationController();
		}

		public UIView Init(string uiName, int siblingOffset = 0, string canvasName = "Canvas")
		{
			string path;

			// Checked in order, so a name containing both words, such as "PanelPopup", loads from
			// Panels; names with neither return null.
			if (uiName.Contains("Panel"))
			{
				path = "Panels/" + uiName;
			}
			else if (uiName.Contains("Popup"))
			{
				path = "Popups/" + uiName;
			}
			else
			{
				return null;
			}
			
			var prefab = GetPrefab(path);
			GameObject go = Instantiate(prefab, canvasName);
			if (go == null)
			{
				return null;
			}
			// SetParent left it as the last child, so an offset of -1 with five earlier children
			// moves it from index 5 to 4.
			go.transform.SetSiblingIndex(go.transform.GetSiblingIndex() + siblingOffset);
			return go.GetComponent<UIView>();
		}
		#endregion
		#region Private methods
        private Transform GetPrefab(string uiName)
        {
            var prefab = Resources.Load<Transform>(uiName);
            
            if (prefab == null)
            {
                Debug.LogError("UI prefab " + uiName + " not found!");
            }

            return prefab;
        }

        private GameObject Instantiate(Transform prefab, string canvasName)
        {
            if (prefab == null)
                return null;

            Transform go = Object.Instantiate(prefab);
            _canvas = GameObject.Find(canvasName).GetComponent<Canvas>();
            var canvasGroup = go.GetComponent<CanvasGroup>();
            // Starts invisible and non-interactive until the view's Show call; the prefab root
            // must have a CanvasGroup.
            canvasGroup.alpha = 0f;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            go.SetParent(_canvas.transform, false);
            return go.gameObject;
        }
        #endregion
        #region Private fields
        private Canvas _canvas;
        private UIPopupNavigationController _popupNavigationController;
        #endregion
    }
}
