/*
 * Shows a loot container's slots beside a copy of the player's inventory and moves items between
 * them. OnRegister spawns one pooled container slot per unit of the player's container capacity
 * and one destination slot per unit of inventory capacity, then subscribes to container slot
 * changes. Load binds a LootContainer and fills its slots from the generated loot plus one random
 * required-loot entry. Blueprint items become queued BlueprintPopups, which Show then pushes.
 * OnUnregister writes the container's remaining slots back as its loot.
 */
using System;
using System.Collections.Generic;
using Game.Managers;
using Game.UI;
using Garmerel.Utils.Delegates.Shared;
using Garmerel.Utils.Optimizations;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

    public class ChestPopup: Popup
    {

       [Header("❏")] 
       [SerializeField] private UI_ContainerSlot _uiContainerItemPrefab;
       [SerializeField] private RectTransform _containerContentRoot;
       [SerializeField] private ScrollRect _containerContentScrollRect;
       [SerializeField] private UIContainerDestinationItem _uiContainerDestinationItemPrefab;
       [SerializeField] private RectTransform _inventoryContentRoot;
       [SerializeField] private ScrollRect _inventoryContentScrollRect; 
       [SerializeField] private UnityEngine.UI.Button _backBtn;
       [SerializeField] private UnityEngine.UI.Button _takeAllBtn;
       
       /// <summary>
       /// Both arrays are sized from the player's capacities in OnRegister only. Later capacity
       /// changes do not resize them.
       /// </summary>
       private UI_ContainerSlot[] _uiContainerItems;
       private UIContainerDestinationItem[] _uiContainerDestinationItems;
       /// <summary>
       /// Holds the GameObjects of the destination slots. It is passed to UpdateInventoryInternal
       /// whenever the inventory copy needs refreshing.
       /// </summary>
       private readonly List<GameObject> _inventorySlots = new List<GameObject>();
       private LootContainer _lootContainer;
       
       private QuestInteractionHandler _lootContainerQuestHandler;
       
       public UI_ContainerSlot[] UiContainerItems => _uiContainerItems;
       public UIContainerDestinationItem[] UiContainerDestinationItems => _uiContainerDestinationItems;

       /// <summary>
       /// This single generator picks both the random blueprint item and the required-loot entry.
       /// </summary>
       private readonly Random _blueprintRandom = new Random();
       
       /// <summary>
       /// Holds the BlueprintPopups created during Load until Show pushes them.
       /// </summary>
       private readonly List<BlueprintPopup> _blueprintAlertPopups = new List<BlueprintPopup>();

       public override void OnRegister()
       {
              base.OnRegister();
              
              _uiContainerItems = new UI_ContainerSlot[GameManager.Instance.player.containerCapacity.Get()];
              
              // The pool is made one larger than the slot count, so a capacity of 20 gives a pool
              // of 21 slots.
              ObjectPool.CreatePool<UI_ContainerSlot>(_uiContainerItemPrefab, _uiContainerItems.Length + 1);
              
              for (var i = 0; i < _uiContainerItems.Length; i++)
              {
                     var newItem = ObjectPool.Spawn(_uiContainerItemPrefab);
                     newItem.transform.SetParent(_containerContentRoot, false);
                     newItem.transform.localScale = Vector3.one;
                     
                     _uiContainerItems[i] = newItem;
              }

              _uiContainerDestinationItems = new UIContainerDestinationItem[GameManager.Instance.player.inventoryCapacity.Get()];
              ObjectPool.CreatePool<UIContainerDestinationItem>(_uiContainerDestinationItemPrefab, _uiContainerDestinationItems.Length + 1);
              
              for (var i = 0; i < _uiContainerDestinationItems.Length; i++)
              {
                     var newItem = ObjectPool.Spawn(_uiContainerDestinationItemPrefab);
                     newItem.transform.SetParent(_inventoryContentRoot, false);
                     newItem.transform.localScale = Vector3.one;
                     newItem.UISlot.Initialize(GameUIManager.Instance.UiInventory.uiPlayerEquipment);
                     _uiContainerDestinationItems[i] = newItem;
                     _inventorySlots.Add(_uiContainerDestinationItems[i].gameObject);
              }

              // Slot ids are adjusted only after every destination slot has been parented, because
              // the call is given their shared root.
              GameUIManager.Instance.UiInventory.AutoAdjustSlotsId(_inventoryContentRoot.gameObject);

              _backBtn.onClick.AddListener(OnClick_BackBtn);
              _takeAllBtn.onClick.AddListener(OnClick_TakeAllBtn);
              
              // Subscribed here and removed in OnUnregister, so updates arrive only while the
              // popup is registered.
              EventManager.OnChanged_ContainerUiSlot += OnChanged_ContainerUiSlot;
       }

       public override void Load(params object[] options)
       {
              base.Load();
              
              // options[0] must be the LootContainer; any other options are ignored.
              _lootContainer = (LootContainer) options[0];
              
              var questHandler = _lootContainer.QuestHandler;

              // After this block the field always equals the container's handler, null included. A
              // container without a handler therefore clears the one left by the previous
              // container.
              if (_lootContainerQuestHandler != questHandler)
              {
                     _lootContainerQuestHandler = questHandler;
              }
              
              // Each slot is pointed at this container before the container's UI is bound to the
              // slot root and the inventory copy is refreshed.
              for (int i = 0; i < _uiContainerItems.Length; i++)
              {
                     _uiContainerItems[i].Initialize(_lootContainer.UiContainer.gameObject, GameUIManager.Instance.UiInventory.uiPlayerEquipment);
              }
              
              _lootContainer.UiContainer.Initialize(_containerContentRoot.gameObject);
              
              GameUIManager.Instance.UiInventory.UpdateInventoryInternal(_inventorySlots);

              // Each generated loot object is handled either as a blueprint roll or as a normal
              // pickup. An item with itemID 32 is not placed itself. Instead, a random entry from
              // the full item list is checked, and if the player has not learned it and it has a
              // craft type, a BlueprintPopup is queued and its id is recorded on the player.
              for (int i = 0; i < _lootContainer.generatedLoot.Count; i++)
              {
                     var lootItem = _lootContainer.generatedLoot[i].GetComponent<UI_Item>();
                     
                     if (lootItem.itemID == 32)
                     {
                            // Next(n) returns 0 to n-1, so any item in AllItems can be chosen,
                            // including items of type None, which produce no popup.
                            var itemIndex = _blueprintRandom.Next(GameUIManager.Instance.UiInventory.AllItems.allItems.Length);

                            var pickedItem = GameUIManager.Instance.UiInventory.AllItems.allItems[itemIndex]
                                   .GetComponent<UI_Item>();

                            var isBlueprintExplored = IsBlueprintExplored(pickedItem);
                            
                            Debug.Log("isBlueprintExplored : " + isBlueprintExplored);
                            
                            Debug.Log("Blueprint type : " + pickedItem.blueprintType + " " + pickedItem.name);
                            
                            if (!isBlueprintExplored)
                            {
                                   // IsBlueprintType runs only for unexplored items, and it also
                                   // adds the item to the matching craft list. The popup and
                                   // AddNewBlueprintID follow only when that add happened.
                                   if (IsBlueprintType(pickedItem))
                                   {
                                          // The popup is created and loaded on the HUD canvas now,
                                          // but it is shown only later from Show.
                                          var blueprintPopup = (BlueprintPopup)UIManager.Instance.Init(nameof(BlueprintPopup), canvasName: "HUDCanvas");
                                          blueprintPopup.Load(pickedItem, "NEW BLUEPRINT", "Accept");
                                          _blueprintAlertPopups.Add(blueprintPopup);
                                          GameManager.Instance.player.AddNewBlueprintID(pickedItem.itemID);
                                   }
                            }

                            else
                            {
                                   Debug.Log("Blueprint already exists");
                            }

                     }

                     else
                     {
                            _lootContainer.UiContainer.PickupItem(_lootContainer.generatedLoot[i]);
                     }
              }

              // When required loot exists, exactly one entry is chosen at random per Load; with 3
              // entries the index is 0, 1 or 2. A blueprint entry takes the same learn-and-queue
              // path as above. A normal entry is placed as a fresh instance of the inventory item
              // that was found.
              if (_lootContainer.RequiredLoot.Count > 0)
              {
                     var requiredLootIndex = _blueprintRandom.Next(_lootContainer.RequiredLoot.Count);
                     
                     Debug.Log("Required loot id : " + _lootContainer.RequiredLoot[requiredLootIndex].itemId);
                     
                     var uiItem = GameUIManager.Instance.UiInventory.FindItem(_lootContainer.RequiredLoot[requiredLootIndex].itemId);

                     // An id that FindItem does not resolve adds nothing to the container.
                     if (uiItem != null)
                     {
                            if (_lootContainer.RequiredLoot[requiredLootIndex].isBlueprint)
                            {
                                   var isBlueprintExplored = IsBlueprintExplored(uiItem);
                            
                                   Debug.Log("isBlueprintExplored : " + isBlueprintExplored);
                            
                                   Debug.Log("Blueprint type : " + uiItem.blueprintType + " " + uiItem.name);
                            
                                   if (!isBlueprintExplored)
                                   {
                                          if (IsBlueprintType(uiItem))
                                          {
                                                 var blueprintPopup = (BlueprintPopup)UIManager.Instance.Init(nameof(BlueprintPopup), canvasName: "HUDCanvas");
                                                 blueprintPopup.Load(uiItem, "NEW BLUEPRINT", "Accept");
                                                 _blueprintAlertPopups.Add(blueprintPopup);
                                                 GameManager.Instance.player.AddNewBlueprintID(uiItem.itemID);
                                          }
                                   }

                                   else
                                   {
                                          Debug.Log("Blueprint already exists");
                                   }
                            }

                            else
                            {
                                   _lootContainer.UiContainer.PickupItem(Instantiate(uiItem.gameObject));
                            }
                     }
              }
              
              // The quest handler is notified only after all loot has been placed.
              if (_lootContainerQuestHandler != null)
                     _lootContainerQuestHandler.OnLootContainerOpened();
              
              // Inventory code can read this static field to see which container is open;
              // OnUnregister sets it back to null.
              UI_Inventory.openedContainer = _lootContainer.UiContainer.gameObject;
       }
       
       /// <summary>
       /// Returns true if the item's id appears in any of the player's three craft lists, checking
       /// them in order and stopping at the first match.
       /// </summary>
       private bool IsBlueprintExplored(UI_Item uiItem)
       {
              
              var player = GameManager.Instance.player;
              
              return player.handCraftItems.Exists(craftItem => (craftItem.itemID == uiItem.itemID)) ||
                     player.workbenchCraftItems.Exists(craftItem => (craftItem.itemID == uiItem.itemID)) ||
                     player.cullmanCraftItems.Exists(craftItem => (craftItem.itemID == uiItem.itemID));
       }

       /// <summary>
       /// Besides returning a flag, this adds the item to the player craft list chosen by its
       /// blueprint type. None and any unlisted value add nothing and return false.
       /// </summary>
       private bool IsBlueprintType(UI_Item uiItem)
       {
              var validBlueprint = true;
              
              switch (uiItem.blueprintType)
              {
                            
                     case EBlueprintType.None:
                            validBlueprint = false;
                            break;
                     case EBlueprintType.Hand:
                            GameManager.Instance.player.handCraftItems.Add(uiItem);
                            break;
                     case EBlueprintType.Workbench:
                            GameManager.Instance.player.workbenchCraftItems.Add(uiItem);
                            break;
                     case EBlueprintType.Cullman:
                            GameManager.Instance.player.cullmanCraftItems.Add(uiItem);
                            break;
                     default:
                            validBlueprint = false;
                            break;
              }
              
              return validBlueprint;
       }

       public override void Show(bool silent = false)
       {
              base.Show(silent);
              
              // Both scroll views are recalculated after the base Show, once Load has already
              // filled their content.
              StartCoroutine(RecalculateScroll(_containerContentScrollRect, 1f, 2));
              
              StartCoroutine(RecalculateScroll(_inventoryContentScrollRect, 1f, 2));

              for (int i = 0; i < _blueprintAlertPopups.Count; i++)
              { 
                     // Popups queued during Load are pushed in order, once. Only the first is
                     // pushed without the third flag set.
                     UIManager.Instance.PopupNavigationController.Push(_blueprintAlertPopups[i], true, i != 0);
              }
              // Because the list is cleared, a later Show without a new Load pushes nothing.
              _blueprintAlertPopups.Clear();
       }

       /// <summary>
       /// Unlike OnRegister, the base call comes first here. Whatever remains in the container
       /// slots becomes its generated loot, and its required loot is emptied, so the next Load of
       /// this container rolls no required item unless the list is filled again.
       /// </summary>
       public override void OnUnregister()
       {
              base.OnUnregister();
              
              _backBtn.onClick.RemoveListener(OnClick_BackBtn);
              _takeAllBtn.onClick.RemoveListener(OnClick_TakeAllBtn);
              
              EventManager.OnChanged_ContainerUiSlot -= OnChanged_ContainerUiSlot;
              
              _inventorySlots.Clear();
              UI_Inventory.openedContainer = null;
              _lootContainer.SetGeneratedLoot(_lootContainer.UiContainer.containerSlots);
              _lootContainer.RequiredLoot.Clear();
       }

       /// <summary>
       /// Only logs whether the container is empty and then closes; items left inside stay in the
       /// container.
       /// </summary>
       private void OnClick_BackBtn()
       {
              Debug.Log("Is container empty :" + _lootContainer.UiContainer.IsEmpty());
              Close();
       }

       private void OnClick_TakeAllBtn()
       {
              Debug.Log("OnClick_TakeAllBtn");

              // Every item still in the container goes to the inventory, then the container and
              // loot list are emptied.
              for (var i = 0; i < _lootContainer.UiContainer.containerSlots.Count; i++)
              {
                     // Empty slots are null and are skipped.
                     if (_lootContainer.UiContainer.containerSlots[i] != null)
                            GameUIManager.Instance.UiInventory.PickupItem(_lootContainer.UiContainer.containerSlots[i]);
              }
              
              GameUIManager.Instance.UiInventory.UpdateInventoryInternal(_inventorySlots);
              _lootContainer.UiContainer.Reset();
              _lootContainer.generatedLoot.Clear();
              Close();
       }

       /// <summary>
       /// Any container slot change re-syncs the inventory copy shown beside the container.
       /// </summary>
       private void OnChanged_ContainerUiSlot()
       {
              GameUIManager.Instance.UiInventory.UpdateInventoryInternal(_inventorySlots);
       }

    }
