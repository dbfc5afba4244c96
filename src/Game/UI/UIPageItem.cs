/*
 * A page indicator that switches its Image colour between the active and inactive colours set in
 * the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIPageItem : MonoBehaviour
    {
        [SerializeField]
        private Color _activeColor;

        [SerializeField]
        private Color _inActiveColor;

        private Image _image;

        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        public void SetActiveFlag(bool active)
        {
            _image.color = active ? _activeColor : _inActiveColor;
        }
    }
}
