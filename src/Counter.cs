/*
 * Keeps an integer between a minimum and a maximum, steps it by one with two buttons, and shows it
 * as "x" followed by the value. Start sets the range 0 to 10 before wiring the buttons, so the
 * label is filled before the first click. OnDestroy removes the same two listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    [SerializeField] private Button _rightButton;
    [SerializeField] private Button _leftButton;
    [SerializeField] private Text _count;

    private int _minValue;
    private int _maxValue;
    private int _currentValue;

    public int CurrentValue
    {
        get { return _currentValue; }
    }

    /// <summary>
    /// The value is reset to the new minimum and the label is redrawn, so a value from an earlier
    /// range is not carried over.
    /// </summary>
    public void SetRange(int min, int max)
    {
        _minValue = min;
        _maxValue = max;

        _currentValue = _minValue;

        UpdateView();
    }

    private void IncrementCurrentValue()
    {
        // The equality check stops at the upper bound. With the range 0 to 10, a click at 10
        // returns early and leaves both the value and the label as they are.
        if (_currentValue == _maxValue)
            return;

        _currentValue++;

        UpdateView();
    }

    private void DecrementCurrentValue()
    {
        if (_currentValue == _minValue)
            return;

        _currentValue--;

        UpdateView();
    }

    private void UpdateView()
    {
        _count.text = "x" + _currentValue;
    }

    private void Start()
    {
        SetRange(0, 10);

        _rightButton.onClick.AddListener(IncrementCurrentValue);
        _leftButton.onClick.AddListener(DecrementCurrentValue);
    }

    private void OnDestroy()
    {
        _rightButton.onClick.RemoveListener(IncrementCurrentValue);
        _leftButton.onClick.RemoveListener(DecrementCurrentValue);
    }

}
