/*
 * One resource row in the crafting view, showing an icon and an owned/required label. With 3 owned
 * and 5 required, the label reads "3/5".
 */
using UnityEngine;
using UnityEngine.UI;
using Garmerel.Utils;


public class UICraftResourceItem : MonoBehaviour
{
    [SerializeField] private Text _conditionLabel;
    [SerializeField] private Image _itemIcon;

    public void SetItemIcon(Sprite targetSprite)
    {
        _itemIcon.sprite = targetSprite;
    }
    public void SetConditionInfo(int currentValue, int requiredValue)
    {
        string conditionText = string.Format("{0}/{1}", currentValue, requiredValue);

        _conditionLabel.text = conditionText;
    }
}
