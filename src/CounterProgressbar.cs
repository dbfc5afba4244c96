/*
 * Shows a count as "current/max" text. Start sets a maximum of 10 and then a value of 2, so the
 * label reads "2/10".
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterProgressbar : MonoBehaviour
{
    [SerializeField] private Text _countText;
    [SerializeField] private Image _filler;

    private int _maxValue;
    private int _currentValue;

    /// <summary>
    /// The current value goes back to zero along with the new maximum, so SetValue must follow to
    /// show any progress.
    /// </summary>
    public void SetupRange(int maxValue)
    {
        _currentValue = 0;
        _maxValue = maxValue;

        UpdateProgress();
    }

    public void SetValue(int currentValue)
    {
        _currentValue = currentValue;

        UpdateProgress();
    }

    private void UpdateProgress()
    {
        _countText.text = _currentValue + "/" + _maxValue;
    }

    private void Start()
    {
        SetupRange(10);
        SetValue(2);
    }
}
