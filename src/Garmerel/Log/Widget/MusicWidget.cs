/*
 * A HUD panel that previews a music volume on a slider and applies it to the AudioManager's main
 * music source. Initialize copies the current volume into the label and slider, OnSliderChanged
 * only refreshes the label, and the apply handler dismisses the panel before setting the source
 * volume.
 */
using System.Globalization;
using Game.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Garmerel.Log.Widget
{
    public class MusicWidget : HUDWidget
    {
        [SerializeField]
        private Button _applyBtn;
        
        [SerializeField]
        private Slider _volumeSlider;

        [SerializeField]
        private Text _volumeLabel;
        public override void Initialize()
        {
            _applyBtn.onClick.AddListener(OnApplyClickBtn);
            // The first label is the bare volume in invariant culture, so 0.5 shows as "0.5",
            // without the "Volume : " prefix that OnSliderChanged adds.
            _volumeLabel.text = AudioManager.Instance.mainMusicSource.volume.ToString(CultureInfo.InvariantCulture);
            _volumeSlider.value = AudioManager.Instance.mainMusicSource.volume;
        }
        
        public override void Draw()
        {
        }
        
        public override void OnDismiss()
        {
            _applyBtn.onClick.RemoveListener(OnApplyClickBtn);

        }

        public void OnSliderChanged()
        {
            // "F" gives two decimals in the current culture, so 0.5 reads "Volume : 0.50".
            _volumeLabel.text = "Volume : " + _volumeSlider.value.ToString("F");
        }
        
        private void OnApplyClickBtn()
        {
            ParentNode.DismissWidget();
            // Moving the slider leaves the music untouched; the volume only changes here.
            AudioManager.Instance.mainMusicSource.volume = _volumeSlider.value;
        }
    }
}
