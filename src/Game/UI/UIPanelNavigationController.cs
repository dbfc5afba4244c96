/*
 * Keeps a stack of panels shown over a root view. A push hides the outgoing panel and shows the
 * incoming one after a delay taken from the outgoing panel's pop sequence, scaled by its
 * BlendThreshold. The delays run as coroutines on CoroutineEntryPoint, which must be set before
 * any animated push or pop. Pop stores its flags in fields that the delayed callback reads later.
 * That callback can chain further pops until the stack is empty (PopAll) and then show the root
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Game.UI
{
    public class UIPanelNavigationController
    {
        #region Public Fields

        public Panel rootView;
        public Panel externView;

        public UINavigationBar navigationBar;

        public UITabBar tabBar;

        /// <summary>
        /// Raised only when a cleaning pop finds the stack already empty, which is how a PopAll
        /// chain ends.
        /// </summary>
        public System.Action OnPopAllComplete;

        #endregion

        #region Private Fields

        /// <summary>
        /// These three flags are written by each Pop and read when its delayed callback runs, so a
        /// second Pop before then overwrites them.
        /// </summary>
        private bool _cleanChilds;
        private bool _isExternCall;

        private bool _hideRootView;

        private readonly List<Panel> _views = new List<Panel>();
        private Panel _currentView;

        private uint _systemId;
        /// <summary>
        /// The counter is shared by all instances, so ids start at 1 and grow with each
        /// construction.
        /// </summary>
        private static uint _lastSystemId;

        #endregion

        #region Public methods

        public UIPanelNavigationController()
        {
            _systemId = ++_lastSystemId;
        }

        #endregion

        #region Properties

        public uint SystemId
        {
            get { return _systemId; }
        }

        public MonoBehaviour CoroutineEntryPoint { get; set; }

        public List<Panel> Views
        {
            get { return _views; }
        }

        public Panel CurrentView
        {
            get { return _currentView; }
        }

        #endregion


        /// <summary>
        /// A panel already on the stack is brought to the top and shown at once. Otherwise it is
        /// appended and, when show is true, shown after the outgoing panel's delay.
        /// </summary>
        public void Push(Panel pushedView, bool show = true, bool hideRootView = false)
        {
            // Matches the same panel instance only.
            var storedView = FindView(pushedView);
            if (storedView != null)
            {
                // This swaps the found panel with the top entry, for example [A, B, C] with A
                // pushed again becomes [C, B, A].
                var lastItem = _views[_views.Count-1];

                var findIndex =
                    _views.FindIndex(
                        v => v == pushedView);

                // The found entry is replaced before the top goes, so this also holds when the
                // panel is already on top.
                _views.RemoveAt(findIndex);

                _views.Insert(findIndex, lastItem);
                _views.RemoveAt(_views.Count-1);
                _views.Insert(_views.Count, pushedView);

                // A panel pushed again on top is not hidden, only shown.
                if (_currentView != storedView) _currentView.Hide();
                _currentView = storedView;
                storedView.Show();
                return;
            }

            var fromView = _currentView;
            _currentView = pushedView;
            _views.Add(pushedView);

            // With show false, the panel is stacked and made current, but nothing is hidden or
            // shown.
            if (!show) return;

            // A count above one means a previous panel was current. With the first panel, the root
            // view supplies the delay and is hidden only when hideRootView is set.
            if (_views.Count > 1)
            {
                // The outgoing panel's pop-animation subscribers are dropped before Hide, so
                // handlers attached earlier do not fire for this hide.
                fromView.ClearPopAnimActions();
                fromView.Hide();

                var pop = fromView.UiTransition.Pop;
                // Delay is pop length times BlendThreshold, for example a 0.4 s pop with threshold
                // 0.5 shows the new panel after 0.2 s, and threshold 1 waits for the whole pop.
                CoroutineEntryPoint.StartCoroutine(OnViewAnimationFinishE(pop.Duration()*fromView.BlendThreshold));
            }
            else
            {
                if (hideRootView)
                {
                    rootView.ClearPopAnimActions();
                    rootView.Hide();
                }

                // The root's pop length sets the delay even when the root view is not hidden.
                var pop = rootView.UiTransition.Pop;
                CoroutineEntryPoint.StartCoroutine(OnViewAnimationFinishE(pop.Duration()*rootView.BlendThreshold));
            }
        }

        /// <summary>
        /// Returns true when a panel was removed, in which case the next top is shown after the
        /// delay. An empty stack returns false.
        /// </summary>
        public bool Pop(bool cleanChilds = false, bool isExternCall = false, bool hideRootView = false)
        {
            _cleanChilds = cleanChilds;
            _isExternCall = isExternCall;
            _hideRootView = hideRootView;

            var popAvailable = false;

            if (_views.Count > 0)
            {
                // The current panel is removed wherever it sits, which after a push is the top
                // entry.
                _views.Remove(_currentView);

                _currentView.ClearPopAnimActions();
                _currentView.Hide();

                var pop = _currentView.UiTransition.Pop;
                CoroutineEntryPoint.StartCoroutine(OnCurrentViewPopAnimationFinishE(pop.Duration()*_currentView.BlendThreshold));

                popAvailable = true;
            }
            else
            {
                if(cleanChilds && OnPopAllComplete != null)
                    OnPopAllComplete();
            }

            return popAvailable;
        }

        public void PopAll(bool externCall = false, bool hideRootView = false)
        {
            // Starts the chain: each delayed callback pops again while panels remain.
            Pop(true, externCall, hideRootView);
        }

        /// <summary>
        /// Hides every stacked panel silently and at once, with no coroutine and no events raised
        /// here. The root view is left as it is.
        /// </summary>
        public void PopAllWithoutAnimation()
        {
            for (int i = 0; i < _views.Count; i++)
            {
                _views[i].Hide(true);
            }

            _currentView = null;
            _views.Clear();
        }

        public void PushExtern()
        {
            Push(externView);
        }

        private void OnViewAnimationFinish()
        {
            _currentView.Show();
        }

        private IEnumerator OnViewAnimationFinishE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnViewAnimationFinish();
        }

        private IEnumerator OnCurrentViewPopAnimationFinishE(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnCurrentViewPopAnimationFinish();
        }

        /// <summary>
        /// Runs after the delay that Pop started, shows the new top and, during a cleaning pop,
        /// pops again.
        /// </summary>
        private void OnCurrentViewPopAnimationFinish()
        {
            if (_views.Count > 0)
            {
                var lastView = _views[_views.Count-1];

                _currentView = lastView;
                lastView.Show();

                if (_cleanChilds)
                {
                    // The chained call passes hideRootView on, so the root view shows once the
                    // stack is empty.
                    Pop(true, _isExternCall, _hideRootView);
                }
            }
            else
            {
                // Once the stack is empty, hideRootView makes the root view current and shows it.
                // Without it, no view is current.
                if (_hideRootView)
                {
                    _currentView =  rootView;
                    rootView.Show();
                }
                else
                {
                    _currentView = null;
                }
                
                // This extra Pop(true, true) meets an empty stack, so it raises OnPopAllComplete
                // and returns false.
                if (_isExternCall && _cleanChilds)
                {
                    Pop(true, true);
                }
            }
        }

        private Panel FindView(Panel targetView)
        {
            foreach (var p in _views)
            {
                if(p == targetView)
                    return p;
            }
            return null;
        }
    }
}
