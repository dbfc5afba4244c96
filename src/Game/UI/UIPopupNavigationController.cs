using System.Collections.Generic;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Stack of popups. A popped popup is destroyed, not hidden.
    /// </summary>
    public class UIPopupNavigationController
    {
        private readonly List<UIView> _views = new List<UIView>();
        private UIView _currentView;
        private bool _showPreviousPopupAnimation;

        /// <summary>
        /// Открытых V
        /// </summary>
        public int OpenedViewAmount{
            get { return _views.Count; }
        }

        public void UnloadAll()
        {
            // Forgets the popups without hiding or destroying them.
            _views.Clear();
        }

        public void Push(UIView pushedView, bool show = true, bool showPreviousAnimation = true)
        {
            // Remembered for the next Pop: when true, the previous popup is hidden now and shown
            // again on Pop.
            _showPreviousPopupAnimation = showPreviousAnimation;

            UIView prevView = null;
            if(_views.Count > 0)
                prevView = _views[_views.Count-1];

            if(prevView != null && _showPreviousPopupAnimation)
                prevView.Hide();

            _currentView = pushedView;
            _views.Add(pushedView);

            if(show)
                pushedView.Show();
        }

        public bool Pop()
        {
            var res = false;

            if (_views.Count > 0)
            {
                if (_currentView != null)
                {
                    _views.Remove(_currentView);
                    Object.Destroy(_currentView.gameObject);
                }
          
                if (_views.Count > 0)
                {
                    var view = _views[_views.Count-1];
                    // Unity reports destroyed objects as null, so such an entry is dropped instead
                    // of shown.
                    if (view == null)
                    {
                        _views.RemoveAt(_views.Count-1);
                    }
                    else
                    {
                        _currentView = view;
                        if (_showPreviousPopupAnimation)
                            view.Show();
                        // The previous popup is re-shown at most once per Push.
                        _showPreviousPopupAnimation = false;
                    }
                }else if (_currentView != null)
                {
                    Object.Destroy(_currentView.gameObject);
                    _currentView = null;
                }
                // True whenever the stack was non-empty on entry.
                res = true;
            }
            return res;
        }
    }
}
