/*
 * Draws a horizontal fill bar by pinning the image's pivot to the left or right edge of a
 * background and setting its width to background width times the fill amount, updated through a
 * notifiable value whenever SetFillAmount runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Garmerel.Utils;

public class UIFilledBar : MonoBehaviour {

    public enum EFillOrigin
    {
        Left,   
        Right
    }
    
    public RectTransform backgroundTransform;
    public EFillOrigin fillOrigin;
    
    [Range(0, 1)]
    public float fillAmount;

    private Image _image;
    private readonly NotifiableValue<float> _fillAmount = new NotifiableValue<float>(0.0f);
    
    private void Awake()
    {
        _image = GetComponent<Image>();
        
        switch (fillOrigin)
        {
            case EFillOrigin.Left:
                _image.rectTransform.pivot = new Vector2(0, _image.rectTransform.pivot.y);
                // Half the background width from centre reaches its edge; with width 200 the image
                // sits at x -100 and grows rightward.
                _image.rectTransform.anchoredPosition = new Vector2(-backgroundTransform.sizeDelta.x / 2, _image.rectTransform.anchoredPosition.y);
                break;

            case EFillOrigin.Right:
                _image.rectTransform.pivot = new Vector2(1, _image.rectTransform.pivot.y);
                _image.rectTransform.anchoredPosition = new Vector2(backgroundTransform.sizeDelta.x / 2, _image.rectTransform.anchoredPosition.y);
                break;
        }

        _fillAmount.OnChanged += OnChanged_FillAmount;
        _fillAmount.ForceSet(fillAmount);
    }

    private void OnChanged_FillAmount(float val)
    {
        // E.g. a background 200 wide and fill 0.25 give a width of 50; values outside 0 to 1 are
        // not clamped here.
        _image.rectTransform.sizeDelta = new Vector2(backgroundTransform.sizeDelta.x*val, _image.rectTransform.sizeDelta.y);
    }

    public void SetFillAmount(float val)
    {
        fillAmount = val;
        _fillAmount.Set(val);
    }
}
