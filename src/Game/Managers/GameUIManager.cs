/*
 * Drives the in-game HUD. Start subscribes to the player's observable values (health, hunger,
 * thirst, mining type, interaction type and new blueprints), to the quest node list, to part
 * placement and equipment slot events, and to its own buttons, and OnDestroy removes every one of
 * those subscriptions. Value changes update the health bar and label, the need icons, the action
 * button sprites and the notification badges. Clicks go to the builder, the equipment handler, the
 * mineable target or popups created through UIManager. While its fade sequence runs, a floating
 * interaction message is moved in LateUpdate to track its world target.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EasyBuildSystem.Scripts.Buildings.Enums.Builder;
using EasyBuildSystem.Scripts.Buildings.Events;
using EasyBuildSystem.Scripts.Buildings.Internal.Builder;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using EasyBuildSystem.Scripts.Buildings.Internal.Socket;
using Game.Data;
using Game.Interaction;
using Game.Settings;
using Game.UI;
using Garmerel.Utils;
using PixelCrushers;
using PixelCrushers.QuestMachine;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Managers {
    /// <summary>
    /// Start reads GameManager.Instance and its player, camera and observables without null checks,
    /// so those must exist by the time this component starts.
    /// </summary>
    public class GameUIManager : Singleton<GameUIManager> {
        /// <summary>
        /// Progress above 0.25 hides a need icon, and progress from just above 0 up to 0.25 shows
        /// it in the low colour. For example, hunger 30 gives 0.30 and the icon is hidden, while
        /// hunger 20 gives 0.20 and the icon shows as low.
        /// </summary>
        private const float NEEDS_THRESHOLD_PERCENT_VALUE = 0.25f;
        /// <summary>
        /// Also serves as the health maximum, both for the bar fill and for the label denominator.
        /// Health 73.6 shows "74 / 100" with a fill of 0.736.
        /// </summary>
        private const float NEEDS_MAX_VALUE = 100f;
        /// <summary>
        /// Progress at or below this value counts as critical, so negative need values are critical
        /// too.
        /// </summary>
        private const float NEEDS_MIN_PERCENT_VALUE = 0f;


        /// <summary>
        /// The current state is cached per need so that the icon's active flag and colour are
        /// written only when the band changes, not on every update. The "empty" state means the
        /// icon is hidden.
        /// </summary>
        private const string NEEDS_STATE_EMPTY = "empty";
        private const string NEEDS_STATE_LOW = "low";
        private const string NEEDS_STATE_CRITICAL = "critical";


        [Header("❏")] public CanvasGroup hudCanvasGroup;

        [Header("Options")] [SerializeField] private Button _optionsButton;

        [Header("Settings")] public WeaponUISettings weaponUiSettings = default;

        public InteractionUISettings interactionUiSettings = default;


        [Header("Player Lifecycle")] [SerializeField]
        private UIFilledBar _healthBar;

        [SerializeField] private Text _healthBarLabel;

        [SerializeField] private Image _damageOverlay;
        [SerializeField] private float _damageOverlayShowDuration = default;
        /// <summary>
        /// Holds the running overlay fade so a new hit can stop it before starting a fresh one. The
        /// fade runs on App.Instance, not on this component.
        /// </summary>
        private IEnumerator _damageOverlayCoroutine;

        [Header("MiniMap")] public MiniMapCanvasRenderer miniMapCanvasRenderer;

        [Header("Building")] [SerializeField] private Button _buildModeBtn;
        [SerializeField] private RectTransform _buildItemsPanel;

        [SerializeField] private BaseBuilderExample _baseBuilder;

        [Header("Building parts")] [SerializeField]
        private Button _floorBtn;

        [SerializeField] private Button _stolbBtn;
        [SerializeField] private Button _wallBtn;
        [SerializeField] private Button _stairBtn;
        [SerializeField] private Button _trapBtn;
        [SerializeField] private Button _buildBtn;

        [SerializeField] private BasePart _floorBasePart;
        [SerializeField] private BasePart _stolbBasePart;
        [SerializeField] private BasePart _wallBasePart;
        [SerializeField] private BasePart _stairBasePart;
        [SerializeField] private BasePart _trapBasePart;

        [Header("Interaction")] [SerializeField]
        private Button _interactionBtn;

        public float interactionClickRate = default;
        [SerializeField] private Image _interactionImage;

        [Header("Combat")] public Button attackBtn;

        public float attackClickRate = default;
        [SerializeField] private Image _attackImage;

        [Header("Inventory system")] [SerializeField]
        private GameObject _ultimateInventoryPro;

        [SerializeField] private UI_Inventory _uiInventory;
        [SerializeField] private Button _inventoryBtn;

        public GameObject UltimateInventoryPro => _ultimateInventoryPro;

        public UI_Inventory UiInventory => _uiInventory;

        public BaseBuilder BuildConstructor => _baseBuilder;

        [Header("Messages")] public Canvas messageCanvas;
        public RectTransform messageCanvasRect;
        public Text messageLabel;
        public RectTransform messageLabelRect;
        public RectTransform statsCanvasRect;
        public RectTransform bubbleCanvasRect;

        [Header("Notifications")] public Sprite notificationIcon;
        public Sprite emptySprite;
        [SerializeField] private Image _inventoryNotificationImage;

        [Header("Needs")] public Image hungerIcon;
        public Image thirstIcon;

        [SerializeField] private Color _needsCriticalColor = default;
        /// <summary>
        /// This colour is not serialized, so the low state always tints the icon white, while the
        /// critical colour comes from the inspector.
        /// </summary>
        private Color _needsLowColor = Color.white;

        /// <summary>
        /// Half of the message canvas size, set in Start. Subtracting it turns a position measured
        /// from the canvas's bottom-left corner into one measured from its centre.
        /// </summary>
        [HideInInspector] public Vector2 messageUiOffset;
        /// <summary>
        /// The message's current fade-in and fade-out sequence. It is killed before a new message
        /// starts so two sequences never fade the same label at once.
        /// </summary>
        private Sequence _messageAnimSequence;
        private Vector3 _messageTargetPos;
        private Vector3 _messageOffset;
        /// <summary>
        /// Gates the per-frame tracking in LateUpdate. ShowInteractionMessage sets it to true and
        /// the sequence's completion callback sets it back to false.
        /// </summary>
        private bool _isShowingInteractionMessage;

        /// <summary>
        /// Both need states start as an empty string, which matches none of the three states, so
        /// the first update always applies one.
        /// </summary>
        [SerializeField] private string _hungerState = string.Empty;
        private string _thirstState = string.Empty;


        /// <summary>
        /// Captured in Start so that leaving build mode can restore the camera's original framing.
        /// </summary>
        private float _startPlayerCamDistance;
        private float _startPlayerCamHeight;

        /// <summary>
        /// Captured in Awake so the Reset methods can restore the sprites assigned in the inspector
        /// after they have been swapped.
        /// </summary>
        private Sprite _defaultInteractionSprite = default;
        private Sprite _defaultAttackSprite = default;






        /// <summary>
        /// Time.time of the last accepted click. Both start at 0, so the first click is accepted
        /// once Time.time exceeds the click rate.
        /// </summary>
        private float _lastInteractionClickTime = default;
        private float _lastAttackClickTime = default;


        /// <summary>
        /// Runs before Start subscribes any handler that swaps these sprites, so the captured
        /// values are always the original ones.
        /// </summary>
        private void Awake() {
            _defaultInteractionSprite = _interactionImage.sprite;
            _defaultAttackSprite = _attackImage.sprite;
        }

        private void Start() {
            // For a 1920x1080 message canvas, the offset is (960, 540).
            messageUiOffset = new Vector2(messageCanvasRect.sizeDelta.x / 2, messageCanvasRect.sizeDelta.y / 2);

            // Stays hidden until ShowInteractionMessage enables it, and OnMessageAnimComplete
            // hides it again.
            messageCanvas.enabled = false;

            GameManager.Instance.player.health.OnChanged += OnChanged_Health;

            GameManager.Instance.player.miningType.OnChanged += OnChanged_MiningType;
            GameManager.Instance.player.interactionType.OnChanged += OnChanged_InteractionType;
            GameManager.Instance.player.newBlueprintsID.OnChanged += OnChanged_Blueprints;

            hungerIcon.gameObject.SetActive(false);
            GameManager.Instance.player.hunger.OnChanged += OnChanged_Hunger;

            thirstIcon.gameObject.SetActive(false);
            GameManager.Instance.player.thirst.OnChanged += OnChanged_Thirst;

            // Applied once to the current quest list before subscribing, so the badge already
            // matches quests that existed before this component started.
            OnChanged_QuestNode(GameManager.Instance.newNodeQuests.Get());
            GameManager.Instance.newNodeQuests.OnChanged += OnChanged_QuestNode;

            Events.OnPlacedPart += OnPlaced_Part;

            EventManager.OnChanged_EquipmentUiSlot += OnChanged_EquipmentUiSlot;

            _buildModeBtn.onClick.AddListener(OnBuildModeBtnClick);
            _buildBtn.onClick.AddListener(OnBuildBtnClick);

            _floorBtn.onClick.AddListener(OnFloorBtnClick);
            _stolbBtn.onClick.AddListener(OnStolbBtnClick);
            _wallBtn.onClick.AddListener(OnWallBtnClick);
            _trapBtn.onClick.AddListener(OnTrapBtnClick);
            _stairBtn.onClick.AddListener(OnStairBtnClick);

            attackBtn.onClick.AddListener(OnAttackBtnClick);
            _interactionBtn.onClick.AddListener(OnInteractionBtnClick);

            _inventoryBtn.onClick.AddListener(OnInventoryBtnClick);
            _optionsButton.onClick.AddListener(OnOptionsBtnClick);

            UnityUIQuestHUD.OnRefresh_QuestHud += OnRefresh_QuestHud;

            _startPlayerCamDistance = GameManager.Instance.smoothFollowCamera.distance;
            _startPlayerCamHeight = GameManager.Instance.smoothFollowCamera.height;

            // Draws the starting health without calling OnChanged_Health, so the damage overlay
            // does not flash at startup.
            CommitCurrentPlayerHealth(GameManager.Instance.player.health.Get());
        }

        /// <summary>
        /// Re-projects the label every frame while a message is visible, so it keeps following its
        /// target as the target or the camera moves.
        /// </summary>
        private void LateUpdate() {
            if (_isShowingInteractionMessage) {
                SetInteractionMessagePosition(_messageTargetPos, _messageOffset);
            }
        }


        /// <summary>
        /// Projects a world point to viewport coordinates (0 to 1), scales them to canvas units,
        /// then makes them relative to the canvas centre. With viewport (0.75, 0.5) on a 1920x1080
        /// canvas, the result is (1440, 540) minus (960, 540), which gives a local position of
        /// (480, 0). The viewport z value is not used.
        /// </summary>
        public void SetInteractionMessagePosition(Vector3 objectPos, Vector3 offset) {
            var tmpWorldPos = objectPos + offset;

            var tmpVpPos = Camera.main.WorldToViewportPoint(tmpWorldPos);

            var tmpUiPos = new Vector2(tmpVpPos.x * messageCanvasRect.sizeDelta.x,
                tmpVpPos.y * messageCanvasRect.sizeDelta.y);

            messageLabelRect.localPosition = tmpUiPos - messageUiOffset;
        }


        /// <summary>
        /// Remembers the target and offset for LateUpdate, resets the label to transparent, then
        /// fades it in over delayIn and out over delayOut. With the defaults it is visible for 1.2
        /// s in total before the canvas is hidden again.
        /// </summary>
        public void ShowInteractionMessage(string msg, Vector3 targetPos, Vector3 offset, float delayIn = 0.7f,
            float delayOut = 0.5f) {
            // Killing without completing skips the old sequence's OnComplete, so it cannot hide
            // the canvas or clear the tracking flag under the new message.
            if (_messageAnimSequence != null) {
                _messageAnimSequence.Kill(false);
            }

            _messageTargetPos = targetPos;
            _messageOffset = offset;

            messageLabel.text = msg;
            // The alpha is forced to 0 so the fade-in always starts from invisible, even if the
            // previous message was cut off halfway through.
            Color tmpColor = messageLabel.color;
            tmpColor.a = 0f;
            messageLabel.color = tmpColor;
            messageCanvas.enabled = true;

            _isShowingInteractionMessage = true;

            _messageAnimSequence = DOTween.Sequence();
            _messageAnimSequence.Append(messageLabel.DOFade(1f, delayIn));
            _messageAnimSequence.Append(messageLabel.DOFade(0f, delayOut));
            _messageAnimSequence.OnComplete(OnMessageAnimComplete);
            _messageAnimSequence.Play();
        }


        /// <summary>
        /// The sprite is looked up by name in the weapon UI settings, and whatever that lookup
        /// returns is assigned directly.
        /// </summary>
        public void SetAttackIcon(string weaponUniqueName) {
            _attackImage.sprite = weaponUiSettings.GetIconByName(weaponUniqueName);
        }

        public void ResetAttackIcon() {
            _attackImage.sprite = _defaultAttackSprite;
        }

        public void SetInteractionIcon(string imageUniqueName) {
            _interactionImage.sprite = interactionUiSettings.GetIconByName(imageUniqueName);
        }

        public void ResetInteractionIcon() {
            _interactionImage.sprite = _defaultInteractionSprite;
        }

        private void OnMessageAnimComplete() {
            messageCanvas.enabled = false;

            _isShowingInteractionMessage = false;
        }


        /// <summary>
        /// Maps the mining type to an interaction button icon. HandWork uses the same icon name as
        /// most interaction types. Any value not listed leaves the current sprite in place.
        /// </summary>
        private void OnChanged_MiningType(EMiningType miningType) {
            switch (miningType) {
                case EMiningType.None:
                    ResetInteractionIcon();
                    break;

                case EMiningType.Axe:
                    SetInteractionIcon("item_weapon_axe_simple");
                    break;

                case EMiningType.Pick:
                    SetInteractionIcon("item_weapon_pick_simple");
                    break;

                case EMiningType.HandWork:
                    SetInteractionIcon("ico_btn_01_take_hover");
                    break;
            }
        }

        /// <summary>
        /// Writes the same image as OnChanged_MiningType, so whichever handler fired last decides
        /// the icon. OpenDoor leaves the current sprite untouched.
        /// </summary>
        private void OnChanged_InteractionType(EInteractionType interactionType) {
            switch (interactionType) {
                case EInteractionType.None:
                    ResetInteractionIcon();
                    break;

                case EInteractionType.OpenDoor:
                    break;

                case EInteractionType.Hack:
                    SetInteractionIcon("ico_btn_01_take_hover");
                    break;

                case EInteractionType.Loot:
                    SetInteractionIcon("ico_btn_01_take_hover");
                    break;

                case EInteractionType.Craft:
                    SetInteractionIcon("ico_btn_01_take_hover");
                    break;

                case EInteractionType.Build:
                    SetInteractionIcon("ico_btn_01_take_hover");
                    break;
            }
        }


        /// <summary>
        /// A non-empty list shows the notification sprite and an empty list shows the blank one.
        /// The inventory badge is shared with OnChanged_Blueprints, so whichever list changed last
        /// decides the badge, while the journal badge follows quests only.
        /// </summary>
        private void OnChanged_QuestNode(List<string> questIDs) {
            var tmpSprite = questIDs.Count > 0 ? notificationIcon : emptySprite;

            _inventoryNotificationImage.sprite = tmpSprite;

            GameMetaUIManager.Instance.UpdateJournalNotification(tmpSprite);
        }

        /// <summary>
        /// Same rule as the quest badge, but the second target is the craft notification instead of
        /// the journal.
        /// </summary>
        private void OnChanged_Blueprints(List<int> newBlueprints) {
            var tmpSprite = newBlueprints.Count > 0 ? notificationIcon : emptySprite;

            _inventoryNotificationImage.sprite = tmpSprite;

            GameMetaUIManager.Instance.UpdateCraftNotification(tmpSprite);
        }


        /// <summary>
        /// Mirrors every subscription made in Start, so that destroyed UI is not called back by the
        /// player observables or the static events.
        /// </summary>
        private void OnDestroy() {
            GameManager.Instance.player.health.OnChanged -= OnChanged_Health;

            GameManager.Instance.player.hunger.OnChanged -= OnChanged_Hunger;
            GameManager.Instance.player.thirst.OnChanged -= OnChanged_Thirst;

            GameManager.Instance.player.miningType.OnChanged -= OnChanged_MiningType;
            GameManager.Instance.player.interactionType.OnChanged -= OnChanged_InteractionType;
            GameManager.Instance.player.newBlueprintsID.OnChanged -= OnChanged_Blueprints;

            GameManager.Instance.newNodeQuests.OnChanged -= OnChanged_QuestNode;

            Events.OnPlacedPart -= OnPlaced_Part;

            EventManager.OnChanged_EquipmentUiSlot -= OnChanged_EquipmentUiSlot;


            _buildModeBtn.onClick.RemoveListener(OnBuildModeBtnClick);
            _buildBtn.onClick.RemoveListener(OnBuildBtnClick);

            _floorBtn.onClick.RemoveListener(OnFloorBtnClick);
            _stolbBtn.onClick.RemoveListener(OnStolbBtnClick);
            _wallBtn.onClick.RemoveListener(OnWallBtnClick);

            _trapBtn.onClick.RemoveListener(OnTrapBtnClick);
            _stairBtn.onClick.RemoveListener(OnStairBtnClick);

            attackBtn.onClick.RemoveListener(OnAttackBtnClick);
            _interactionBtn.onClick.RemoveListener(OnInteractionBtnClick);

            _inventoryBtn.onClick.RemoveListener(OnInventoryBtnClick);
            _optionsButton.onClick.RemoveListener(OnOptionsBtnClick);

            UnityUIQuestHUD.OnRefresh_QuestHud -= OnRefresh_QuestHud;
        }

        /// <summary>
        /// The bar is updated first, and then the change effect compares the new value against the
        /// observable's previous value.
        /// </summary>
        private void OnChanged_Health(float currentValue) {
            CommitCurrentPlayerHealth(currentValue);
            ShowHealthChangeEffect(currentValue);
        }

        /// <summary>
        /// Scales raw hunger to a 0 to 1 fraction. For example, hunger 20 gives 0.2, which falls in
        /// the low band.
        /// </summary>
        private void OnChanged_Hunger(float currentValue) {
            var tmpProgress = currentValue / NEEDS_MAX_VALUE;
            UpdateNeedsState(tmpProgress, hungerIcon, ref _hungerState);
        }

        private void OnChanged_Thirst(float currentValue) {
            var tmpProgress = currentValue / NEEDS_MAX_VALUE;
            UpdateNeedsState(tmpProgress, thirstIcon, ref _thirstState);
        }

        private void OnRefresh_QuestHud() {
        }


        /// <summary>
        /// Sorts progress into three bands: at or below 0 is critical (shown in the critical
        /// colour), above 0.25 is empty (hidden), and everything in between is low (shown in the
        /// low colour). The state is passed by ref so one method can serve both needs and compare
        /// against each need's own cached state.
        /// </summary>
        private void UpdateNeedsState(float progress, Image targetImage, ref string state) {
            if (progress <= NEEDS_MIN_PERCENT_VALUE) {
                if (state != NEEDS_STATE_CRITICAL) {
                    state = NEEDS_STATE_CRITICAL;
                    targetImage.gameObject.SetActive(true);
                    targetImage.color = _needsCriticalColor;
                }
            } else if (progress > NEEDS_THRESHOLD_PERCENT_VALUE) {
                if (state != NEEDS_STATE_EMPTY) {
                    state = NEEDS_STATE_EMPTY;
                    targetImage.gameObject.SetActive(false);
                }
            } else {
                if (state != NEEDS_STATE_LOW) {
                    state = NEEDS_STATE_LOW;
                    targetImage.gameObject.SetActive(true);
                    targetImage.color = _needsLowColor;
                }
            }
        }


        /// <summary>
        /// Only a drop in health triggers the overlay; healing or an unchanged value does nothing.
        /// A hit during a running fade stops that fade and restarts it from full opacity.
        /// </summary>
        private void ShowHealthChangeEffect(float currentValue) {
            var tmpHealthChange = currentValue - GameManager.Instance.player.health.GetLastValue();

            if (tmpHealthChange < 0f) {
                if (_damageOverlayCoroutine != null) {
                    App.Instance.StopCoroutine(_damageOverlayCoroutine);
                }

                _damageOverlayCoroutine = ShowDamageOverlay();
                App.Instance.StartCoroutine(_damageOverlayCoroutine);
            }
        }


        /// <summary>
        /// The label rounds the value but the fill does not. Health 42.5 shows "42 / 100", because
        /// Mathf.Round rounds halves to even, with a fill of 0.425.
        /// </summary>
        private void CommitCurrentPlayerHealth(float currentValue) {
            _healthBarLabel.text = string.Format("{0} / {1}", Mathf.Round(currentValue), NEEDS_MAX_VALUE);
            _healthBar.SetFillAmount(currentValue / NEEDS_MAX_VALUE);
        }

        /// <summary>
        /// Sets the overlay to full opacity, then lowers its alpha by a fixed step every 1/30 s of
        /// scaled time until the alpha is no longer above 0.
        /// </summary>
        private IEnumerator ShowDamageOverlay() {
            var tmpColor = _damageOverlay.color;
            tmpColor.a = 1f;
            _damageOverlay.color = tmpColor;

            var tmpFadeTimeStep = 1f / 30f;
            // The cast truncates the count. A duration of 0.5 s gives 15 steps of 1/15 alpha each,
            // and 0.51 s also gives 15 steps.
            var tmpFadeStepsCount = (int) (_damageOverlayShowDuration / tmpFadeTimeStep);
            var tmpFadeAlphaStep = 1f / tmpFadeStepsCount;

            while (_damageOverlay.color.a > 0f) {
                yield return new WaitForSeconds(tmpFadeTimeStep);
                var targetColor = _damageOverlay.color;
                targetColor.a -= tmpFadeAlphaStep;
                _damageOverlay.color = targetColor;
            }
        }


        /// <summary>
        /// The item's category string must match an EEquipmentHolder name exactly, because
        /// Enum.Parse throws ArgumentException otherwise.
        /// </summary>
        private void OnChanged_EquipmentUiSlot(UI_Item uiItem) {
            var tmpEquipCat = (EEquipmentHolder) System.Enum.Parse(typeof(EEquipmentHolder), uiItem.equipmentCat);

            GameManager.Instance.player.equipmentHandler.Equip(uiItem, tmpEquipCat, false);
        }


        /// <summary>
        /// Build mode is taken as the opposite of whether the items panel is currently active in
        /// the hierarchy; this method only reads that flag. The build popup is opened on every
        /// click. When leaving build mode, the builder is switched to None before the camera is
        /// restored.
        /// </summary>
        private void OnBuildModeBtnClick() {
            Debug.Log("OnBuildModeBtnClick");

            var tmpIsBuildMode = !_buildItemsPanel.gameObject.activeInHierarchy;

            var popup = (BuildPopup) UIManager.Instance.Init(nameof(BuildPopup), 0, "HUDCanvas");
            popup.Load();
            UIManager.Instance.PopupNavigationController.Push(popup, true, true);

            if (!tmpIsBuildMode) {
                _baseBuilder.ChangeMode(BuildMode.None, true);
            }

            SetCameraMode(tmpIsBuildMode);
            SetInputMode(tmpIsBuildMode);
        }

        /// <summary>
        /// PlacePrefab is called only when the builder reports that the current preview may be
        /// placed.
        /// </summary>
        private void OnBuildBtnClick() {
            Debug.Log("OnBuildBtnClick");

            if (_baseBuilder.AllowPlacement) {
                _baseBuilder.PlacePrefab();
            }
        }


        /// <summary>
        /// All the part buttons follow the same pattern: select the serialized part on the builder,
        /// then switch it into BUILD mode.
        /// </summary>
        private void OnFloorBtnClick() {
            _baseBuilder.SelectPrefab(_floorBasePart);
            _baseBuilder.ChangeMode(BuildMode.BUILD, true);
        }

        private void OnStolbBtnClick() {
            _baseBuilder.SelectPrefab(_stolbBasePart);
            _baseBuilder.ChangeMode(BuildMode.BUILD, true);
        }

        private void OnWallBtnClick() {
            Debug.Log("OnWallBtnClick");

            _baseBuilder.SelectPrefab(_wallBasePart);
            _baseBuilder.ChangeMode(BuildMode.BUILD, true);
        }

        private void OnStairBtnClick() {
            Debug.Log("OnStairBtnClick");

            _baseBuilder.SelectPrefab(_stairBasePart);
            _baseBuilder.ChangeMode(BuildMode.BUILD, true);
        }

        private void OnTrapBtnClick() {
            Debug.Log("OnTrapBtnClick");

            _baseBuilder.SelectPrefab(_trapBasePart);
            _baseBuilder.ChangeMode(BuildMode.BUILD, true);
        }


        /// <summary>
        /// Only sockets that carry a NotifyQuestStep component forward its message and parameter
        /// through MessageSystem, with this component as the sender. The placed part itself is not
        /// used.
        /// </summary>
        private void OnPlaced_Part(BasePart part, BaseSocket socket) {
            var tmpQuestStep = socket.GetComponent<NotifyQuestStep>();

            if (tmpQuestStep == null) return;

            MessageSystem.SendMessage(this, tmpQuestStep.message, tmpQuestStep.parameter);
        }


        /// <summary>
        /// Clicks inside the rate window are ignored and do not move the window. With a rate of 0.5
        /// and the last click at 10.0, a click at 10.3 is dropped and one at 10.6 is accepted.
        /// Mining takes priority, and interaction runs only when no mining type is set.
        /// </summary>
        private void OnInteractionBtnClick() {
            Debug.Log("OnInteractionBtnClick");

            if (Time.time <= interactionClickRate + _lastInteractionClickTime) return;
            _lastInteractionClickTime = Time.time;

            if (CheckMiningSuccessful()) return;
            CheckInteractionSuccessful();
        }


        /// <summary>
        /// Starts as true and only None sets it to false. An Axe or Pick attempt that fails to
        /// equip still returns true, so interaction is not tried on that click.
        /// </summary>
        private bool CheckMiningSuccessful() {
            var tmpSuccessful = true;

            switch (GameManager.Instance.player.miningType.Get()) {
                case EMiningType.None:
                    tmpSuccessful = false;
                    break;

                case EMiningType.Axe:
                    // On a successful equip, this plays the loot animation and reads the Tool from
                    // the first equipped object. It then applies CorruptItem to the inventory item
                    // and hits the target with the tool's damage and efficiency. On failure, a
                    // message naming the enum value is shown above the target.
                    if (GameManager.Instance.player.equipmentHandler.TryEquip(2, EEquipmentHolder.Hands)) {
                        GameManager.Instance.player.animationHandler.PlayLoot();
                        var tmpUiItem = GameManager.Instance.player.equipmentHandler.equipmentUiItem;
                        var tmpTool = tmpUiItem.objectsToEquip[0].GetComponent<Tool>();

                        UiInventory.CorruptItem(tmpUiItem);

                        GameManager.Instance.player.mineableTarget.TakeToolHit(tmpTool.damage, tmpTool.efficiency);
                    } else {
                        ShowInteractionMessage("Need an " + EMiningType.Axe,
                            GameManager.Instance.player.mineableTarget.transform.position,
                            GameManager.Instance.player.mineableTarget.interactionMessageOffset);
                    }

                    break;

                case EMiningType.Pick:
                    // Same flow as the Axe case, but with item id 35 and the Pick message.
                    if (GameManager.Instance.player.equipmentHandler.TryEquip(35, EEquipmentHolder.Hands)) {
                        GameManager.Instance.player.animationHandler.PlayLoot();
                        var tmpUiItem = GameManager.Instance.player.equipmentHandler.equipmentUiItem;
                        var tmpTool = tmpUiItem.objectsToEquip[0].GetComponent<Tool>();

                        UiInventory.CorruptItem(tmpUiItem);

                        GameManager.Instance.player.mineableTarget.TakeToolHit(tmpTool.damage, tmpTool.efficiency);
                    } else {
                        ShowInteractionMessage("Need an " + EMiningType.Pick,
                            GameManager.Instance.player.mineableTarget.transform.position,
                            GameManager.Instance.player.mineableTarget.interactionMessageOffset);
                    }

                    break;

                // A bare-hand hit needs no equipped item and always applies damage 1 and
                // efficiency 1.
                case EMiningType.HandWork:
                    GameManager.Instance.player.animationHandler.PlayHandWorkLoot();
                    var tmpDamage = 1f;
                    var tmpEfficiency = 1f;

                    GameManager.Instance.player.mineableTarget.TakeToolHit(tmpDamage, tmpEfficiency);
                    break;
            }

            return tmpSuccessful;
        }


        /// <summary>
        /// Returns false only for None. The player's interactionAction is cleared after every call,
        /// including None, so a callback stored for Hack runs at most once.
        /// </summary>
        private bool CheckInteractionSuccessful() {
            var tmpSuccessful = true;


            switch (GameManager.Instance.player.interactionType.Get()) {
                case EInteractionType.None:
                    tmpSuccessful = false;
                    break;


                case EInteractionType.OpenDoor:
                    break;

                case EInteractionType.Hack:

                    if (GameManager.Instance.player.interactionAction != null) {
                        GameManager.Instance.player.interactionAction.Invoke();
                    }

                    GameManager.Instance.player.animationHandler.PlayInteraction();
                    break;

                case EInteractionType.Loot:
                    Debug.Log("Open container");

                    // Every popup here follows the same steps: create it by type name on
                    // HUDCanvas, load it, then push it onto the navigation controller. The cast
                    // throws InvalidCastException if Init returns another type. Loot also passes
                    // the player's interaction params to the chest.
                    var tmpChest = (ChestPopup) UIManager.Instance.Init(nameof(ChestPopup), 0, "HUDCanvas");
                    tmpChest.Load(GameManager.Instance.player.interactionParams);
                    UIManager.Instance.PopupNavigationController.Push(tmpChest, true, true);

                    break;

                case EInteractionType.Craft:
                    var tmpPopup = (CraftPopup) UIManager.Instance.Init(nameof(CraftPopup), 0, "HUDCanvas");
                    tmpPopup.Load();
                    UIManager.Instance.PopupNavigationController.Push(tmpPopup, true, true);

                    break;


                case EInteractionType.Build:
                    var tmpPopupBuild = (BuildPopup) UIManager.Instance.Init(nameof(BuildPopup), 0, "HUDCanvas");
                    tmpPopupBuild.Load();
                    UIManager.Instance.PopupNavigationController.Push(tmpPopupBuild, true, true);

                    break;
            }

            GameManager.Instance.player.interactionAction = null;

            return tmpSuccessful;
        }


        /// <summary>
        /// The timestamp moves only when a click gets past the throttle. Whenever a target enemy is
        /// set, it takes 10 damage regardless of what is equipped. Only the animation depends on
        /// the equipment type.
        /// </summary>
        private void OnAttackBtnClick() {
            Debug.Log("OnAttackBtnClick : " + GameManager.Instance.player.equipmentHandler.EquipmentType);

            if (Time.time <= attackClickRate + _lastAttackClickTime) return;

            if (GameManager.Instance.player.TargetEnemy != null) {
                GameManager.Instance.player.TargetEnemy.DamageHandler.TakeDamage(10f);
            }

            if (GameManager.Instance.player.equipmentHandler.EquipmentType == EEquipmentType.Weapon) {
                GameManager.Instance.player.animationHandler.PlayShoot();
            } else if (GameManager.Instance.player.equipmentHandler.EquipmentType == EEquipmentType.Tool) {
                GameManager.Instance.player.animationHandler.PlayLoot();
            } else {
                GameManager.Instance.player.animationHandler.PlayMelee();
            }

            _lastAttackClickTime = Time.time;
        }


        /// <summary>
        /// Opens the meta UI root panel, then simulates a click on the tab bar item at index 1 to
        /// select that tab.
        /// </summary>
        public void OnInventoryBtnClick() {
            Debug.Log("OnInventoryBtnClick");

            GameMetaUIManager.Instance.ShowRootPanel();
            GameMetaUIManager.Instance.MetaGameRootPanel.MetaGameTabBar.GetItem(1).SimulateClick(false);
        }

        public void OnOptionsBtnClick() {
            Debug.Log("OnOptionsBtnClick");

            var tmpParams = new object[] {1, 2};
            MessageSystem.SendMessage(this, string.Empty, string.Empty, tmpParams);

            var popup = (OptionsMenuPopup) UIManager.Instance.Init(nameof(OptionsMenuPopup), 0, "HUDCanvas");
            popup.Load();
            UIManager.Instance.PopupNavigationController.Push(popup, true, true);
        }


        /// <summary>
        /// The variable options are handed to AlertPopup.Load unchanged.
        /// </summary>
        public void ShowAlertPopup(params object[] options) {
            Debug.Log("ShowAlertPopup");

            var popup = (AlertPopup) UIManager.Instance.Init(nameof(AlertPopup), 0, "HUDCanvas");
            popup.Load(options);
            UIManager.Instance.PopupNavigationController.Push(popup, true, true);
        }

        /// <summary>
        /// Returns the popup so the caller can keep working with the dialogue it opened.
        /// </summary>
        public DialoguePopup ShowDialoguePopup(DialogueData dialogue) {
            Debug.Log("ShowDialoguePopup");

            var popup = (DialoguePopup) UIManager.Instance.Init(nameof(DialoguePopup), 0, "HUDCanvas");
            popup.Load(string.Empty, string.Empty, null, dialogue, string.Empty, string.Empty);
            UIManager.Instance.PopupNavigationController.Push(popup, true, true);

            return popup;
        }


        /// <summary>
        /// Build mode uses a fixed framing with distance 2 and height 9.5, and leaving build mode
        /// restores the values captured in Start.
        /// </summary>
        private void SetCameraMode(bool isBuildMode) {
            if (!isBuildMode) {
                GameManager.Instance.smoothFollowCamera.distance = _startPlayerCamDistance;
                GameManager.Instance.smoothFollowCamera.height = _startPlayerCamHeight;
            } else {
                GameManager.Instance.smoothFollowCamera.distance = 2f;
                GameManager.Instance.smoothFollowCamera.height = 9.5f;
            }
        }

        private void SetInputMode(bool isBuildMode) {
        }
    }
}
