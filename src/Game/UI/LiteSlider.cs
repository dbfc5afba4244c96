/*
 * Slider that starts at the midpoint and snaps back to 0.5 whenever a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI
{
	public class LiteSlider : Slider, IEndDragHandler
	{
		private SliderEvent _sliderEvent;
		private float _onEndDragValue = 0.5f;

		protected override void Awake()
		{
			_sliderEvent = new SliderEvent();
			_sliderEvent.AddListener(OnSliderChanged);
			onValueChanged = _sliderEvent;
			value = 0.5f;
		}

		protected override void OnDestroy()
		{
			_sliderEvent.RemoveListener(OnSliderChanged);
		}

		private void OnSliderChanged(float input)
		{
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			// E.g. dragged to 0.9 and released, the value returns to 0.5.
			value = _onEndDragValue;
		}
	}
}
