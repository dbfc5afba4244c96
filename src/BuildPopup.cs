/*
 * Build-mode screen. While it is shown, player input and the HUD are switched off and the base
 * building grid is enabled. The follow camera is aimed at the grid and then disabled, and the
 * build camera movement and zoom components take over. Close undoes all of this: it resets the
 * builder mode and returns the camera to the player using the distance and height cached at
 * registration. Load refills the building items panel from the player's cullman craft items.
 */
using EasyBuildSystem.Scripts.Buildings.Enums.Builder;
using Game.Managers;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class BuildPopup: Popup
    {
       [Header("❏")]
       [SerializeField] private UIBuildingItemsPanel _buildingItemsPanel;
       [SerializeField] private UIResourceItemsPanel _resourcesPanel; 
       [SerializeField] private UIBuildingTooltip _tooltip;
       [SerializeField] private Button _resourcesButton;
       [SerializeField] private Button _closeBtn;

       private float _startPlayerCamDistance;
       private float _startPlayerCamHeight;
       public UIBuildingTooltip Tooltip => _tooltip;

       /// <summary>
       /// Camera distance and height are read once here, before Show changes them, so that Close
       /// can restore the player's framing. If registration happened while in build mode, the build
       /// values would be cached instead.
       /// </summary>
       public override void OnRegister()
       {
              base.OnRegister();
              _closeBtn.onClick.AddListener(Close);
              _resourcesButton.onClick.AddListener(OnResourcesButtonClick);
              var gameManager = GameManager.Instance;

              _startPlayerCamDistance = gameManager.smoothFollowCamera.distance;
              _startPlayerCamHeight = gameManager.smoothFollowCamera.height;
       }

       public override void Load(params object[] options)
       {
              base.Load();
              _buildingItemsPanel.Register(GameManager.Instance.player.cullmanCraftItems);
              _buildingItemsPanel.SetRootController(this);
              _buildingItemsPanel.UpdateInfo();
       }

       public override void Show(bool silent = false)
       {
              base.Show(silent);

              var gameManager = GameManager.Instance;
              gameManager.player.SetInputState(false);

              var baseBuildingGrid = gameManager.baseBuildingGrid;
              
              GameUIManager.Instance.hudCanvasGroup.alpha = 0;
              
              baseBuildingGrid.gameObject.SetActive(true);

              // The distance is fixed at 2 and the height comes from the grid. The player's own
              // values survive only in the fields cached during OnRegister.
              gameManager.smoothFollowCamera.distance = 2f;
              gameManager.smoothFollowCamera.target = baseBuildingGrid.camFocusPoint;
              gameManager.smoothFollowCamera.height = baseBuildingGrid.camHeight;
              gameManager.smoothFollowCamera.PassFrame();
              gameManager.smoothFollowCamera.enabled = false;
              
              gameManager.buildCameraMovement.enabled = true;
              gameManager.buildCameraZoom.enabled = true;
      
       }

       public override void Close()
       {
              base.Close();
              
              // Leaving the popup always drops the builder back to BuildMode.None, so no placement
              // mode stays active outside this screen.
              GameUIManager.Instance.BuildConstructor.ChangeMode(BuildMode.None);
              
              var gameManager = GameManager.Instance;
              
              GameUIManager.Instance.hudCanvasGroup.alpha = 1;
              
              gameManager.baseBuildingGrid.gameObject.SetActive(false);
              
              // The camera is retargeted to the player's engine transform with the cached values.
              // It is re-enabled only after the build camera components are switched off, so the
              // two controllers are never enabled together here.
              gameManager.smoothFollowCamera.target = gameManager.player.engine.transform;
              gameManager.smoothFollowCamera.distance = _startPlayerCamDistance;
              gameManager.smoothFollowCamera.height = _startPlayerCamHeight;
              gameManager.player.SetInputState(true);
              
              gameManager.buildCameraMovement.enabled = false;
              gameManager.buildCameraZoom.enabled = false;
              
              gameManager.smoothFollowCamera.enabled = true;
       }

       /// <summary>
       /// Listeners are removed before the base call, and the items panel that Load registered is
       /// released.
       /// </summary>
       public override void OnUnregister()
       {
              _closeBtn.onClick.RemoveListener(Close);
              _resourcesButton.onClick.RemoveListener(OnResourcesButtonClick);
              _buildingItemsPanel.Unregister();
              base.OnUnregister();
       }

       private void OnResourcesButtonClick()
       {
              
       }
    }
