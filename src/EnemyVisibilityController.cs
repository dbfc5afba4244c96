/*
 * Pins a UI rect over a world transform while this object's renderer is on screen. Initialize
 * supplies the two and enables the component. Unity's visibility callbacks toggle it and move the
 * rect between a parked position and the origin. Each Update sets both anchors to the target's
 * main-camera viewport point, so the 0–1 coordinates place the rect at that fraction of its
 * parent.
 */
using UnityEngine;

public class EnemyVisibilityController : MonoBehaviour
{
    public Vector3 afd;

    private Transform _target;
    private RectTransform _targetRect;

    private bool _isInitialize;
    private bool _isVisible;

    public void Initialize(Transform target, RectTransform targetRect)
    {
        _targetRect = targetRect;
        _target = target;
        _isInitialize = true;
        this.enabled = true;
    }

    private void OnBecameInvisible()
    {
        _isVisible = false;
        this.enabled = false;

        if (_targetRect)
            _targetRect.anchoredPosition = new Vector2(9999, 9999);
    }

    private void OnBecameVisible()
    {
        _isVisible = true;
        this.enabled = true;

        if (_targetRect)
            _targetRect.anchoredPosition = new Vector2(0, 0);
    }

    private void Update()
    {
        if (!_isInitialize || !_isVisible)
            return;
        
        var crosshairPos = Camera.main.WorldToViewportPoint(_target.position);
        _targetRect.anchorMin = crosshairPos;
        _targetRect.anchorMax = crosshairPos;
    }
}
