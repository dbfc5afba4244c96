/*
 * Shows Unity's reported graphics API name and version in a label, set once at initialization;
 * Draw leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garmerel.Log.Widget
{
    public class GraphicsApiWidget : HUDWidget
    {
        [SerializeField]
        private Text _apiLabel;

        public override void Initialize()
        {
            _apiLabel.text = SystemInfo.graphicsDeviceVersion;
        }

        public override void Draw()
        {
        }
    }
}
