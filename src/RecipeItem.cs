/*
 * Displays a required count in a text label, optionally preceded by an owned count.
 */
using UnityEngine;
using UnityEngine.UI;


public class RecipeItem : MonoBehaviour
{
    [SerializeField] private Text _countText;
    [SerializeField] private Image _preview;

    public void LoadPreview()
    {
    }
    /// <summary>
    /// With hasCount 3 and count 5 the label reads "3/5". With hasCount 0 or negative it reads just
    /// "5".
    /// </summary>
    public void SetCount(int count, int hasCount = 0)
    {
        string textContent = string.Empty;

        if (hasCount > 0)
        {
            if (hasCount >= count)
            {
                textContent = hasCount.ToString() + "/";
            }
            else
            {
                textContent = hasCount.ToString() + "/";
            }
        }
        else
        {
            textContent = string.Empty;
        }

        textContent += count.ToString();

        _countText.text = textContent;
    }
}
