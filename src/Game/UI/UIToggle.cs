/*
 * Abstract toggle that flips its on/off state on each click and plays the DOTween sequence that
 * the subclass supplies for the new state. After that sequence completes, or after ReactTime
 * seconds, it swaps the icon sprite and raises OnToggle. SetState forces a given state by
 * pre-inverting it and running the click path.
 */
using System.Collections;
using DG.Tweening;
using Garmerel.Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public abstract class UIToggle : MonoBehaviour, IToggle
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Sprite onState;

        [SerializeField]
        private Sprite offState;

        public float ReactTime = 0.25f;
        public string SfxId = "menu_click";

        public abstract EUIAnimationType UiAnimationType { get; }
        public abstract object OffAnimation { get; }
        public abstract object OnAnimation { get; }

        private bool _isOn;

        private Button _btn;
        private RectTransform _rectTransform;

        public RectTransform RectTransform
        {
            // Falls back to GetComponent when read before Awake has cached the value.
            get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
        }

        protected Image Icon
        {
            get { return _icon; }
        }

        public event BoolDelegate OnToggle;

        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _btn = GetComponent<Button>();

            _btn.onClick.AddListener(OnClickAction);
        }

        void OnDestroy()
        {
            _btn.onClick.RemoveListener(OnClickAction);
            OnToggle = null;
        }

        public void SetAvailableFlag(bool flag)
        {
            _btn.interactable = flag;
        }

        public void SetState(bool isOn)
        {
            // Pre-inverting makes the click end on the requested state, for example SetState(true)
            // sets false, then the click flips it to true, and the on animation and OnToggle
            // follow.
            _isOn = !isOn;
            OnClickAction();
        }

        internal void OnClickAction()
        {
            _isOn = !_isOn;
            // For None and Unity, the state flips, but the icon is not updated and OnToggle is not
            // raised here.
            switch (UiAnimationType)
            {
                case EUIAnimationType.None:
                    break;
                case EUIAnimationType.DoTween:
                    // The subclass objects must be DOTween Sequences, or the cast throws
                    // InvalidCastException.
                    var seq = _isOn ? (Sequence) OnAnimation : (Sequence) OffAnimation;
                    // A negative ReactTime waits for the sequence's own completion. Otherwise the
                    // icon and event follow after ReactTime seconds whatever the sequence length,
                    // 0.25 s by default.
                    if (ReactTime < 0)
                    {
                        seq.OnComplete(OnAnimationComplete);
                    }
                    else
                    {
                        StartCoroutine(OnAnimationCompleteE(ReactTime));
                    }
                    seq.Play();
                    break;
                case EUIAnimationType.Unity:
                    break;
            }
        }

        internal IEnumerator OnAnimationCompleteE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnAnimationComplete();
        }

        internal void CheckState()
        {
            if (_isOn)
            {
                _icon.sprite = onState;
            }
            else
            {
                _icon.sprite = offState;
            }
        }

        internal void OnAnimationComplete()
        {
            CheckState();

            if (OnToggle != null)
                OnToggle(_isOn);
        }
    }
}
