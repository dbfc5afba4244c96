/*
 * Navigation bar entry that records its own and its parent's RectTransform and starting anchored
 * positions once, on Awake or on the first ParentTransform read, whichever comes first, and picks
 * up an Image from the same object if none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class UIBarItem : MonoBehaviour
	{
		#region Main methods
		public Vector2 StartPosition
		{
			get { return _startPos; }
		}

		public Vector2 StartParentPosition
		{
			get { return _startParentPos; }
		}

		public RectTransform ParentTransform
		{
			get
			{
				// A null cached transform marks data not yet captured, so reads before Awake still
				// work.
				if (_rectTransform == null)
				{
					RefreshData();
				}

				return _parentRectTransform;
			}
		}

		protected virtual void Awake()
		{
			if (_rectTransform == null)
			{
				RefreshData();
			}
		}

		protected virtual void OnDestroy()
		{
		}

		private void RefreshData()
		{
			_rectTransform = GetComponent<RectTransform>();
			_startPos = _rectTransform.anchoredPosition;

			_parentRectTransform = transform.parent.GetComponent<RectTransform>();
			_startParentPos = _parentRectTransform.anchoredPosition;

			if (Image == null)
			{
				Image = GetComponent<Image>();
			}
		}
		#endregion
        #region Private fields
        private RectTransform _rectTransform;
        private Vector2 _startPos;

        private RectTransform _parentRectTransform;
        private Vector2 _startParentPos;
        #endregion

        public int Tag;
        public Image Image;
	}
}
