/*
 * Equips items chosen from the inventory onto the player. Hand items (weapons and tools) are
 * instantiated under holder transforms, while other categories switch which pre-placed clothing
 * mesh is active. Equip records the item as current equipment and prepares the matching animation,
 * then sends hand items to EquipHands and other categories to SetMeshEquipment. A tool switch
 * hides weapon instances instead of destroying them, so CleanToolHolder can show them again and
 * restore the last weapon's id, type and attack icon. When an equipment UI slot is removed, an
 * event subscribed in Awake clears weapons or tools or puts the clothing part back to its default
 * mesh.
 */
using Game.Managers;
using UnityEngine;

public class PlayerEquipmentHandler : MonoBehaviour
{
	[System.Serializable]
	public struct MeshEquipment
	{
		/// <summary>
		/// Compared with an item id in FindAvailableMeshEquipment, and the first entry that matches
		/// wins.
		/// </summary>
		public int targetItemId;
		public GameObject mesh;
	}

	[System.Serializable]
	public struct MeshEquipmentStructure
	{
		public GameObject head;
		public GameObject chest;
		public GameObject leggies;
		public GameObject feet;
	}
	
	[SerializeField] private Transform _weaponHolder;
	[SerializeField] private Transform _toolHolder;

	[SerializeField] private MeshEquipmentStructure _meshDefaultEquipment;
     [SerializeField] private MeshEquipment[] _meshEquipments;
	
	[HideInInspector]public int equipmentId;
	
	[HideInInspector]public UI_Item equipmentUiItem;
	/// <summary>
	/// CheckMiningAvailableType compares equipmentId with these two ids and returns None for any
	/// other id.
	/// </summary>
	private const int _axeId = 2;
	private const int _pickId = 35;
	private EEquipmentType _equipmentType;

	public EEquipmentType EquipmentType
	{
		get => _equipmentType;
		private set => _equipmentType = value;
	}

	private int            _lastWeaponItemId;
	private Weapon         _lastWeapon;
	/// <summary>
	/// Both dictionaries use the category strings "Head", "Chest", "Leggies" and "Feet". The
	/// current set starts out equal to the defaults, and a part string that is not one of these
	/// keys is ignored.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, GameObject> _defaultClothesEquipment       = new ();
	private readonly System.Collections.Generic.Dictionary<string, GameObject> _currentClothesEquipment       = new ();

	private void Awake()
	{
		// Removed again in OnDestroy, so a destroyed handler stops receiving slot-removal events.
		EventManager.OnRemoved_EquipmentUiSlot += OnRemoved_EquipmentUiSlot;
		
		_defaultClothesEquipment.Add("Head", _meshDefaultEquipment.head);
		_defaultClothesEquipment.Add("Chest", _meshDefaultEquipment.chest);
		_defaultClothesEquipment.Add("Leggies", _meshDefaultEquipment.leggies);
		_defaultClothesEquipment.Add("Feet", _meshDefaultEquipment.feet);
			
		
		_currentClothesEquipment.Add("Head", _meshDefaultEquipment.head);
		_currentClothesEquipment.Add("Chest", _meshDefaultEquipment.chest);
		_currentClothesEquipment.Add("Leggies", _meshDefaultEquipment.leggies);
		_currentClothesEquipment.Add("Feet", _meshDefaultEquipment.feet);
	}

	private void OnDestroy()
	{
		EventManager.OnRemoved_EquipmentUiSlot -= OnRemoved_EquipmentUiSlot;
	}

	public void  Equip(UI_Item uiItem, EEquipmentHolder equipmentHolder, bool isToolSwitch = false)
	{
		_equipmentType  = uiItem.equipmentType;
		equipmentUiItem = uiItem;
		equipmentId     = uiItem.itemID;
		
		// Defaults to the weapon holder, so a holder other than Hands, or an item that is neither
		// Weapon nor Tool, is parented there.
		Transform holder = _weaponHolder;
		
		switch (equipmentHolder)
		{
			case EEquipmentHolder.Hands:
				
				if (uiItem.equipmentType == EEquipmentType.Weapon)
				{
					_lastWeaponItemId = uiItem.itemID;
					holder            = _weaponHolder;
					
					GameManager.Instance.player.animationHandler.PrepareWeapon(equipmentId);
				}
				else if (uiItem.equipmentType == EEquipmentType.Tool)
				{
					holder = _toolHolder;

					GameManager.Instance.player.animationHandler.PrepareLoot(equipmentId);
				}
				
				break;
		}
		
		Debug.Log("Equip  : " + uiItem.equipmentCat);
		// The category string chooses the path, not the equipmentHolder argument.
		if (uiItem.equipmentCat == "Hands")
		{
			EquipHands(uiItem, holder, isToolSwitch);
		}
		else
		{
			SetMeshEquipment(uiItem.equipmentCat, uiItem.itemID);
		}
	}

	public EMiningType CheckMiningAvailableType()
	{
		EMiningType type = EMiningType.None;

		if (equipmentId == _axeId)
		{
			type = EMiningType.Axe;
		}

		else if (equipmentId == _pickId)
		{
			type = EMiningType.Pick;
		}

		return type;
	}

	public bool TryEquip(int itemId, EEquipmentHolder equipmentHolder = EEquipmentHolder.Hands)
	{
		UI_Item item = GameUIManager.Instance.UiInventory.FindItemInInventory(itemId);

		if (item == null)
		{
			Debug.Log("Item not contained in inventory");
			return false;
		}

		Equip(item, equipmentHolder, true);

		return true;
	}

	public void CleanToolHolder(bool resetToLastWeapon = false)
	{
		// Tools are cleared when not resetting, or when resetting with a known last weapon.
		// Resetting with no last weapon leaves the tools in place.
		if ((_lastWeapon != null && resetToLastWeapon) || !resetToLastWeapon)
		{
			CleanTools();
		}

		if (resetToLastWeapon && _lastWeapon != null)
		{
			Debug.Log("Reset to last weapon : " + _lastWeapon.uniqueName);
			EquipmentType = EEquipmentType.Weapon;
			GameUIManager.Instance.SetAttackIcon(_lastWeapon.uniqueName);

			// Restores the id saved by Equip, so CheckMiningAvailableType stops reporting the
			// tool.
			equipmentId = _lastWeaponItemId;
			GameManager.Instance.player.animationHandler.PrepareWeapon(equipmentId);
		}

		// Shows the weapon instances that EquipHands hid during a tool switch.
		if (_weaponHolder.childCount > 0)
		{
			for (int i = 0; i < _weaponHolder.childCount; i++)
			{
				_weaponHolder.GetChild(i).gameObject.SetActive(true);
			}
		}
	}

	private void EquipHands(UI_Item uiItem, Transform holder, bool isToolSwitch = false)
	{
		Debug.Log("Weapon holder child count : " + _weaponHolder.childCount);
			if (_weaponHolder.childCount > 0)
			{
				for (int i = 0; i < _weaponHolder.childCount; i++)
				{
					// TryEquip passes true here, so its switches keep the weapon alive but hidden.
					// Unity defers Destroy to the end of the frame, so childCount does not shrink
					// inside this loop.
					if (!isToolSwitch)
					{
						Destroy(_weaponHolder.GetChild(i).gameObject);
					}
					else
					{
						_weaponHolder.GetChild(i).gameObject.SetActive(false);
					}
				}
			}

			CleanTools();
			// Only the first prefab in objectsToEquip is instantiated.
			var go = Instantiate(uiItem.objectsToEquip[0]);
			go.transform.parent        = holder;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = Vector3.zero;

			var weapon = go.GetComponent<Weapon>();

			// Set from the item type even when the instance has no Weapon component, in which case
			// _lastWeapon becomes null.
			if (uiItem.equipmentType == EEquipmentType.Weapon)
			{
				_lastWeapon = weapon;
			}
			
			if (weapon != null)
			{
				GameUIManager.Instance.SetAttackIcon(weapon.uniqueName);
			}
	}

	private void SetMeshEquipment(string part, int itemId)
	{
		var mesh = FindAvailableMeshEquipment(itemId);

		if (mesh == null)
		{
			Debug.LogWarning("Can't find available equipment mesh for itemID : " + itemId);
			return;
		}
		
		GameObject meshEquipment = null;
		
		// A missing key leaves meshEquipment null, so an unknown part, or a part whose current
		// mesh is null, is never swapped.
		_currentClothesEquipment.TryGetValue(part, out meshEquipment);
		
		if (meshEquipment != null)
		{
			_currentClothesEquipment[part].gameObject.SetActive(false);
			_currentClothesEquipment[part] = mesh;
			_currentClothesEquipment[part].gameObject.SetActive(true);
		}
	}
	
	private void ResetMeshEquipment(string part)
	{
		GameObject meshEquipment = null;
		
		_currentClothesEquipment.TryGetValue(part, out meshEquipment);
		
		if (meshEquipment != null)
		{
			_currentClothesEquipment[part].gameObject.SetActive(false);
			// Shows the default mesh captured in Awake for this part again.
			_currentClothesEquipment[part] = _defaultClothesEquipment[part];
			_currentClothesEquipment[part].gameObject.SetActive(true);
		}
	}

	private void OnRemoved_EquipmentUiSlot(int slotId)
	{
		var equipItem = GameUIManager.Instance.UiInventory.FindItemInEquipmentBySlotId(slotId);
		if (equipItem != null)
		{
			switch (equipItem.equipmentType)
			{
				case EEquipmentType.Weapon:
					CleanWeapons();
					// Weapon removal keeps equipmentId, while tool removal below sets it to 0, so
					// mining checks return None afterwards.
					EquipmentType  = EEquipmentType.None;
					equipmentUiItem = null;
					_lastWeapon = null;
					break;
				case EEquipmentType.Tool:
					CleanToolHolder();
					EquipmentType  = EEquipmentType.None;
					equipmentUiItem = null;
					equipmentId = 0;
					break;
				default:
					// Any other type is treated as clothing and reset by its category string.
					ResetMeshEquipment(equipItem.equipmentCat);
					break;
			}
		}
	}
	
	private GameObject FindAvailableMeshEquipment(int itemId)
	{
		GameObject meshEquipment = null;
		
		// Linear scan, so with duplicate target ids the earlier array entry is used.
		for (int i = 0; i < _meshEquipments.Length; i++)
		{
			if (_meshEquipments[i].targetItemId == itemId)
			{
				meshEquipment = _meshEquipments[i].mesh;
				break;
			}
		}

		return meshEquipment;
	}
	
	 private void CleanWeapons()
	 {
		 // The attack icon is reset even when the holder has no children.
		 GameUIManager.Instance.ResetAttackIcon();
		 if (_weaponHolder.childCount > 0)
		 {
			 {
				 for (int i = 0; i < _weaponHolder.childCount; i++)
				 {
					 Destroy(_weaponHolder.GetChild(i).gameObject);
				 }
			 }
		 }
	 }

	 private void CleanTools()
	 {
		 // Also runs at the start of every EquipHands call, before the new item's icon is set.
		 GameUIManager.Instance.ResetAttackIcon();
		 if (_toolHolder.childCount > 0)
		 {
			 {
				 for (int i = 0; i < _toolHolder.childCount; i++)
				 {
					 Destroy(_toolHolder.GetChild(i).gameObject);
				 }
			 }
		 }
	 }
}
