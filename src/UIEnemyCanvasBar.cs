/*
 * Health bar and label for an enemy. Initialize stores the starting health and shows it as full.
 * OnChanged_Health then shows the rounded current value against that start and fills the bar by
 * their ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnemyCanvasBar : MonoBehaviour
{
    [SerializeField] private UIFilledBar _healthBar;
    [SerializeField] private Text _healthValueLabel;

    private float _startingHealth;

    public UIFilledBar HealthBar
    {
        get { return _healthBar; }
    }

    public void Initialize(float startingHealth)
    {
        _startingHealth = startingHealth;

        _healthValueLabel.text = string.Format("{0} / {1}", Mathf.Round(_startingHealth), _startingHealth);
        _healthBar.SetFillAmount(_startingHealth / _startingHealth);
    }

    public void OnChanged_Health(float val)
    {
        _healthValueLabel.text = string.Format("{0} / {1}", Mathf.Round(val), _startingHealth);
        // With a start of 200 and a value of 50, the bar fill is 0.25 and the label reads "50 /
        // 200".
        _healthBar.SetFillAmount(val / _startingHealth);
    }

}
