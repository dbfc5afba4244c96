/*
 * A tab button whose Tag and Image come from UIBarItem. A click raises OnPreClick and then OnClick
 * with the tab's Tag, and SimulateClick takes the same path after recording whether it came from a
 * swipe. The tab can also swap between normal and selected sprites, show disabled or attention
 * colours, and toggle a blink effect.
 */
using Garmerel.Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UITabBarItem : UIBarItem
    {
        public event IntDelegate OnPreClick;
        public event IntDelegate OnClick;

        public Button btn;

        public Sprite normalState;
        public Sprite selectedState;
        public Color disableColor;

        [Header("NonRequired")]
        public Text label;
        public Color attentionColor;

        public string SfxId = "menu_click";

        public ParticleSystem BlinkParticle;
        
        public Animator BlinkAnimator;
        
        private Vector3 _worldPosition;

        public Vector3 WorldPosition
        {
            get { return _worldPosition; }
        }

        public bool AvailableFlag
        {
            get { return btn.interactable; }
        }

        public int SwipeOrder = -1;
        public bool InvokeBySwipe { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // The position is cached once here, so moving the tab later does not change the
            // WorldPosition that the tab bar compares.
            _worldPosition = transform.position;
            
            btn.onClick.AddListener(OnClickAction);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            btn.onClick.RemoveListener(OnClickAction);

            // Setting the events to null drops every subscriber at once.
            OnPreClick = null;
            OnClick = null;
        }

        internal void OnClickAction()
        {
            // OnPreClick is raised first, so the tab bar updates its selection before OnClick
            // subscribers run.
            if (OnPreClick != null)
                OnPreClick(Tag);
            if (OnClick != null)
                OnClick(Tag);
        }

        public void SetState(bool isSelected)
        {
            Image.sprite = isSelected ? selectedState : normalState;
        }

        public void SetAvailableFlag(bool flag)
        {
            // Disabling tints the image with disableColor and the label with a fixed grey.
            // Enabling resets both to white, which also clears any attention colour.
            btn.interactable = flag;

            if (flag)
            {
                Image.color = Color.white;
                label.color = Color.white;
            }
            else
            {
                Image.color = disableColor;
                label.color = new Color32(167, 167, 167, 255);
            }
        }

        public void SetAttentionFlag(bool flag)
        {
            // Passing false does nothing, so the attention colour stays until SetAvailableFlag
            // resets the label.
            if (flag)
            {
                label.color = attentionColor;
            }
        }

        public void SimulateClick(bool invokeBySwipe = false)
        {
            // The flag is set before the click events, so their handlers can read it.
            InvokeBySwipe = invokeBySwipe;
            OnClickAction();
        }

        public bool IsBlink
        {
            get
            {
                // The getter reflects only the particle, and it returns false when the particle or
                // any of its parents is inactive.
                if (BlinkParticle == null) return false;
                return BlinkParticle.gameObject.activeInHierarchy;
            }
            set
            {
                if (BlinkParticle != null)
                {
                    BlinkParticle.gameObject.SetActive(value);
                }
                if (BlinkAnimator != null)
                {
                    // Drives the Animator's bool parameter "Blink" alongside the particle.
                    BlinkAnimator.SetBool("Blink", value);
                }
            }
        }
    }
}
