/*
 * Builds the debug HUD widgets by hand on the Loading scene's IntroCanvas and checks what their
 * apply buttons store. It then opens the forge, building items, building tooltip and resources
 * prefabs and counts the children they create. Widget<T> fills each widget's private control
 * fields by reflection before Initialize, so these tests depend on those field names. A fixed
 * Random seed keeps the forge content the same on every run.
 */
using System.Globalization;
using Game.Managers;
using Game.UI;
using Garmerel.Log;
using Garmerel.Log.Widget;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The debug HUD widgets and the prototype screens, on the start's canvas.
    public class PrototypeScreenTests
    {
        // A widget under its node, with the controls its fields name, set up as on showing.
        private static T Widget<T>(Transform hud, string name) where T : HUDWidget
        {
            // The node holds the widget in its private _widget field and the widget points back
            // through ParentNode. Both links are set before Initialize runs.
            var node = Play.Ui<HUDNode>(name, hud);
            var widget = Play.Ui<T>("Widget", node.transform);
            Play.Set(node, "_widget", widget);
            widget.ParentNode = node;
            // Any name the widget type does not declare gives a null FieldInfo and is skipped, so
            // one list serves every widget type.
            foreach (var field in new[] { "_applyBtn", "_apiLabel", "_hamsterAmountInputField", "_inputFramesField", "_volumeSlider", "_volumeLabel" })
            {
                var info = typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // Each control gets its own child object named after its field, carrying an Image
                // and the field's component type. This is why the tests can later find the control
                // by the field name.
                if (info != null) info.SetValue(widget, Play.Ui(field, widget.transform, typeof(Image), info.FieldType).GetComponent(info.FieldType));
            }
            widget.Initialize();
            return widget;
        }

        [Fact]
        public void DebugHudWidgetsApplyAndDismiss()
        {
            Play.Start("Loading");
            var hud = Play.Ui("HUD", GameObject.Find("IntroCanvas").transform).transform;
            // The music widget works on AudioManager.Instance, so the manager prefab is opened and
            // activated before any widget is built.
            Play.Open("Audio/AudioManager").SetActive(true);
            AudioManager.Instance.mainMusicSource.volume = 0.5f;
            Widget<GraphicsApiWidget>(hud, "Api");
            // The API widget's label shows SystemInfo.graphicsDeviceVersion.
            Assert.Contains("HUD/Api/Widget/_apiLabel: " + SystemInfo.graphicsDeviceVersion, Session.Screen());

            var hamster = Widget<HamsterWidget>(hud, "Hamster");
            hamster.transform.Find("_hamsterAmountInputField").GetComponent<InputField>().text = "7";
            Play.Run("tap IntroCanvas/HUD/Hamster/Widget/_applyBtn");
            var frames = Widget<InputFramesWidget>(hud, "Frames");
            frames.transform.Find("_inputFramesField").GetComponent<InputField>().text = "12";
            Play.Run("tap IntroCanvas/HUD/Frames/Widget/_applyBtn");
            // Each apply button hides its widget and stores the typed number in PlayerPrefs: 7 as
            // HamsterAmount and 12 as FrameInputAmount.
            Assert.False(hamster.gameObject.activeSelf || frames.gameObject.activeSelf);
            Assert.Equal(7, PlayerPrefs.GetInt("HamsterAmount"));
            Assert.Equal(12, PlayerPrefs.GetInt("FrameInputAmount"));

            var music = Widget<MusicWidget>(hud, "Music");
            var label = music.transform.Find("_volumeLabel").GetComponent<Text>();
            var slider = music.transform.Find("_volumeSlider").GetComponent<Slider>();
            // The label starts from the 0.5 volume set above.
            Assert.Equal("0.5", label.text);
            slider.value = 0.25f;
            music.OnSliderChanged();
            // Moving the slider rewrites the label as Volume : followed by the value in F format.
            // The music volume stays at 0.5 until apply is tapped.
            Assert.Equal("Volume : " + 0.25f.ToString("F"), label.text);
            Assert.Equal(0.5f, AudioManager.Instance.mainMusicSource.volume);
            Play.Run("tap IntroCanvas/HUD/Music/Widget/_applyBtn");
            Assert.Equal(0.25f, AudioManager.Instance.mainMusicSource.volume);
            Assert.False(music.gameObject.activeSelf);
        }

        [Fact]
        public void ForgeBuildingAndResourcesScreensFillTheirContent()
        {
            Play.Start("Loading");
            // Seed 7 fixes the random forge content.
            Random.InitState(7);
            var forge = (ForgePopup) UIManager.Instance.Init("ForgePopup", canvasName: "IntroCanvas");
            UIManager.Instance.PopupNavigationController.Push(forge);
            Play.Run("wait 0.5");
            var screen = Session.Screen();
            Assert.Contains("ForgePopup(Clone)/Root/Title: #FORGE", screen);
            Assert.Contains("ForgePopup(Clone)/Root/Recipes/Label: #Recipes", screen);
            var content = forge.transform.Find("Root/Recipes/Content");
            // Five recipe rows, each with a Recipe group and a Drop group of 1 to 4 items. The
            // first item's Count text holds the group's size, so a group of 3 items shows "3".
            Assert.Equal(5, content.childCount);
            for (var i = 0; i < content.childCount; i++)
            {
                foreach (var group in new[] { "Recipe", "Drop" })
                {
                    var items = content.GetChild(i).Find(group);
                    Assert.InRange(items.childCount, 1, 4);
                    Assert.Equal(items.childCount.ToString(CultureInfo.InvariantCulture), items.GetChild(0).Find("Count").GetComponent<Text>().text);
                }
            }

            var canvas = GameObject.Find("IntroCanvas").transform;
            var building = Play.Open("UI/BuildingItemsPanel", canvas).GetComponent<BuildingItemsPanel>();
            building.LoadCategory();
            // LoadCategory fills Content with 6 building items.
            Assert.Equal(6, building.transform.Find("Content").childCount);

            var tooltip = Play.Open("UI/BuildingTooltip", canvas).GetComponent<BuildingTooltip>();
            tooltip.Init();
            tooltip.LoadBuildingInfo();
            tooltip.Hide();
            Assert.DoesNotContain("Loaded title", Session.Screen());
            // While hidden, the tooltip's loaded title is absent from the screen, and it appears
            // after Show.
            tooltip.Show();
            screen = Session.Screen();
            Assert.Contains("BuildingTooltip(Clone)/Title: Loaded title", screen);
            Assert.Contains("BuildingTooltip(Clone)/Description: Loaded description", screen);
            Assert.Equal(5, tooltip.transform.Find("Resources").childCount);

            var resources = Play.Open("UI/ResourcesPanel", canvas).GetComponent<ResourcesPanel>();
            resources.LoadResources();
            resources.LoadResources();
            // After two calls to LoadResources, Content holds 12 children.
            Assert.Equal(12, resources.transform.Find("Content").childCount);
        }
    }
}
