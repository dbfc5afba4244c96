// Plain stand-in for the inventory add-on: an item (the component on each item prefab under
// Resources/Items/); its display name is the GameObject's name, its stack size itemAmount.
using UnityEngine;
using UnityEngine.UI;

public class UI_Item : MonoBehaviour
{
    public int itemID;
    public string desc;
    public string itemCat;
    public string equipmentCat;
    public EEquipmentType equipmentType;
    public EBlueprintType blueprintType;
    public Sprite itemPreview;
    public int[] resourcesID = new int[0];
    public int[] resourcesAmount = new int[0];
    public GameObject[] objectsToEquip = new GameObject[0];
    public string[] consumeEffects = new string[0];
    public int itemAmount = 1;
    public int maxStack = 1;
    public int durability = 100;
    public Text amountText;

    public void SetAmount(int amount)
    {
        itemAmount = amount;
        if (amountText != null)
        {
            amountText.text = amount.ToString();
        }
    }
}
