/*
 * Abstract base for screens and popups. Push and pop either play the Transition's DOTween
 * sequences or complete at once, and each completion raises two layers of events: the animation
 * events, which navigation code can clear through the Clear methods, and the general push or pop
 * events. Awake caches the CanvasGroup and calls the OnRegister hook, and OnDestroy calls
 * OnUnregister. Subclasses provide loading, opening, showing, hiding and closing.
 */
using System.Collections;
using DG.Tweening;
using Garmerel.Utils.Delegates.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public abstract class UIView : MonoBehaviour, IView
    {
        public event VoidDelegate OnPushComplete;
        public event VoidDelegate OnPopComplete;

        /// <summary>
        /// Raised before OnPushComplete and OnPopComplete, and cleared separately, so one-shot
        /// animation handlers can be dropped without losing the general ones.
        /// </summary>
        public event VoidDelegate OnPushAnimationComplete;
        public event VoidDelegate OnPopAnimationComplete;
        public event VoidDelegate OnAfterPopAnimationComplete;

        public EUIAnimationType UiAnimationType;
        public Transition UiTransition;

        public abstract UIManager.UIType UiType { get; }

        public virtual bool CloseFlag()
        {
            // The default lets the view close, and subclasses override it to block closing.
            return true;
        }

        public bool BlockHandleEscape { get; set; }
        public CanvasGroup CanvasGroup { get; private set; }

        [Range(0.0f, 1.0f)]
        public float BlendThreshold = 1.0f;

        private void Awake()
        {
            CanvasGroup = GetComponent<CanvasGroup>();
            OnRegister();
        }

        private void OnDestroy()
        {
            OnUnregister();
        }

        public virtual void OnRegister() { }

        public virtual void OnUnregister() { }

        public abstract void Close();

        public virtual void OnHandleEscape()
        {
        }

        public abstract void Load(params object[] options);
        public abstract void Open(params object[] options);

        public virtual void PlayPushAnimation()
        {
            switch (UiAnimationType)
            {
                // With None, no completion events are raised, so push subscribers never run for
                // such views.
                case EUIAnimationType.None:
                    break;
                case EUIAnimationType.DoTween:
                    var seq = UiTransition.Push;
                    seq.OnComplete(OnPushAnimActionComplete);
                    seq.Play();
                    break;
                case EUIAnimationType.Unity:
                    // The Unity type completes at once without playing anything here.
                    OnPushAnimActionComplete();
                    break;
            }
        }

        public virtual void PlayPopAnimation()
        {
            switch (UiAnimationType)
            {
                case EUIAnimationType.None:
                    break;
                case EUIAnimationType.DoTween:
                    var seq = UiTransition.Pop;
                    seq.OnComplete(OnPopAnimActionComplete);
                    seq.Play();
                    break;
                case EUIAnimationType.Unity:
                    OnPopAnimActionComplete();
                    break;
            }
        }

        internal void OnPopAnimActionComplete()
        {
            // Animation subscribers run first, then the general pop subscribers.
            if (OnPopAnimationComplete != null)
            {
                OnPopAnimationComplete();
            }

            if (OnPopComplete != null)
                OnPopComplete();
        }

        /// <summary>
        /// The same completion, raised after a delay when run as a coroutine.
        /// </summary>
        internal IEnumerator OnPopAnimActionCompleteC(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnPopAnimActionComplete();
        }

        internal void OnPushAnimActionComplete()
        {
            if (OnPushAnimationComplete != null)
            {
                OnPushAnimationComplete();
            }

            if (OnPushComplete != null)
                OnPushComplete();
        }

        public abstract void Show(bool silent = false);
        public abstract void Hide(bool silent = false);

        /// <summary>
        /// Each Clear method drops every subscriber of one event, including ones added by other
        /// code.
        /// </summary>
        public void ClearPopAnimActions()
        {
            OnPopAnimationComplete = null;
        }

        public void ClearPushAnimActions()
        {
            OnPushAnimationComplete = null;
        }

        public void ClearPopActions()
        {
            OnPopComplete = null;
        }

        public void ClearPushActions()
        {
            OnPushComplete = null;
        }

        private readonly WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();
        /// <summary>
        /// Ждёт указанное число кадров и выставляет вертикальную позицию ScrollRect
        /// </summary>
        public IEnumerator RecalculateScroll(ScrollRect scrollRect, float normalizedPos = 1f, int waitFrameAmount = 2)
        {
            // A waitFrameAmount of zero sets the position at once. The default of 1 is the top of
            // the scroll range.
            for (var i = 0; i < waitFrameAmount; i++)
            {
                yield return _waitFrame; 
            }

            scrollRect.verticalNormalizedPosition = normalizedPos;
        }
        
        /// <summary>
        /// Raised only when a subclass calls this method, since nothing in this class does.
        /// </summary>
        protected void OnAfterPopAnimComplete()
        {
            if (OnAfterPopAnimationComplete != null)
            {
                OnAfterPopAnimationComplete();
            }
        }
    }
}
