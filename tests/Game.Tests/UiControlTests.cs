/*
 * Builds UI controls on the IntroCanvas of the Loading scene, drives them with Play.Run scripts of
 * taps, drags, waits and frames, and reads back their selection, sprites, text and layout. Each
 * control is assembled on an inactive object, its private fields are filled by name through
 * Play.Set, and only then is it activated. Unity runs Awake and OnEnable only once an object is
 * active, so the controls find their fields set when that setup runs. Two shared sprites stand for
 * the on and off looks, and the tests compare them by reference.
 */
using System;
using System.Collections.Generic;
using Game.UI;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The UI controls, driven by taps and drags as the player would.
    public class UiControlTests
    {
        /// <summary>
        /// Shared by every test here. Assertions use Assert.Same, so a control must show these
        /// exact instances, not equal copies.
        /// </summary>
        private static readonly Sprite On = new Sprite { name = "on" }, Off = new Sprite { name = "off" };

        /// <summary>
        /// Starts the Loading scene and returns the IntroCanvas transform. Tap paths in these tests
        /// begin with IntroCanvas, so controls are parented under it to be found.
        /// </summary>
        private static Transform Canvas()
        {
            Play.Start("Loading");
            return GameObject.Find("IntroCanvas").transform;
        }

        /// <summary>
        /// Makes a tab with an Image and a Button under the bar at local x, and wires its button,
        /// Tag, swipe position and Off/On sprites. The Middle tab passes -1 as its swipe value,
        /// which puts it outside the swipe order.
        /// </summary>
        private static UITabBarItem Tab(Transform bar, string name, int tag, float x, int swipe)
        {
            var item = Play.Ui<UITabBarItem>(name, bar, typeof(Image), typeof(Button));
            item.transform.localPosition = new Vector3(x, 0, 0);
            item.btn = item.GetComponent<Button>();
            item.Tag = tag;
            item.SwipeOrder = swipe;
            item.normalState = Off;
            item.selectedState = On;
            return item;
        }

        [Fact]
        public void TabBarSelectsSlidesAndSwipesNavigationBarAndPageControlFollow()
        {
            var canvas = Canvas();
            var root = Play.Ui("Tabs", canvas);
            // The root stays inactive until both bars have their private _items arrays.
            root.SetActive(false);
            var bar = root.AddComponent<UITabBar>();
            var left = Tab(root.transform, "Left", 1, -100, 0);
            var middle = Tab(root.transform, "Middle", 2, 0, -1);
            var right = Tab(root.transform, "Right", 3, 100, 1);
            Play.Set(bar, "_items", new[] { left, middle, right });
            var nav = root.AddComponent<UINavigationBar>();
            Play.Set(nav, "_items", new UIBarItem[] { left, middle, right });
            root.SetActive(true);
            bar.Initialize();
            var clicked = new List<int>();
            // Only the right tab reports clicks, so clicked gets its Tag, 3, each time a tap
            // chooses it.
            right.OnClick += clicked.Add;

            // Moving from Left at x -100 to Right at x 100 is expected to slide left. Right's
            // swipe order, 1, becomes the current swipe index.
            Play.Run("tap IntroCanvas/Tabs/Left", "tap IntroCanvas/Tabs/Right");
            Assert.Same(right, bar.SelectedItem);
            Assert.Equal(EUIAnimationEffect.SlideLeft, bar.SwitchBarEffect);
            Assert.Same(On, right.Image.sprite);
            Assert.Same(Off, left.Image.sprite);
            Assert.Equal(1, bar.CurrentSwipeIndex);
            Assert.Equal(new[] { 3 }, clicked);

            // A tab outside the swipe order leaves the swipe index where it was.
            Play.Run("tap IntroCanvas/Tabs/Middle");
            // Middle lies left of Right, so this move slides the other way.
            Assert.Equal(EUIAnimationEffect.SlideRight, bar.SwitchBarEffect);
            Assert.Equal(1, bar.CurrentSwipeIndex);

            // Index 0 selects the tab whose SwipeOrder is 0, Left. Index 5 matches no tab, and the
            // selection stays on Left.
            bar.SetCurrentSwipeIndex(0, true, true);
            Assert.Same(left, bar.SelectedItem);
            Assert.Equal(0, bar.CurrentSwipeIndex);
            bar.SetCurrentSwipeIndex(5, true);
            Assert.Same(left, bar.SelectedItem);

            // The arguments match the Tag values of Left and Right, and Middle, Tag 2, is hidden.
            nav.SetAvailableItems(1, 3);
            Assert.False(middle.gameObject.activeSelf);
            Assert.True(left.gameObject.activeSelf && right.gameObject.activeSelf);

            var pages = Play.Open("UI/PageControl", canvas).GetComponent<UIPageControl>();
            // Ten entries at four per page give three page dots, ceil(10 / 4) = 3.
            pages.CreatePages(10, 4);
            Assert.Equal(3, pages.transform.childCount);
            // Page 2 lights the second dot, child index 1, in white. The other dots stay white at
            // alpha 0.3.
            pages.SetCurrentPage(2);
            Assert.Equal(new Color(1, 1, 1, 0.3f), pages.transform.GetChild(0).GetComponent<Image>().color);
            Assert.Equal(Color.white, pages.transform.GetChild(1).GetComponent<Image>().color);
            var turns = new List<string>();
            pages.OnNextPage += () => turns.Add("next");
            pages.OnPreviousPage += () => turns.Add("previous");
            // A swipe is judged from press to release. A leftward drag (x 100 to 10) turns to the
            // next page, and a rightward drag (x 10 to 100) turns to the previous one. A vertical
            // drag (y 0 to 50) turns neither.
            pages.OnSkinPointerUp(new PointerEventData(null) { pressPosition = new Vector2(100, 0), position = new Vector2(10, 0) });
            pages.OnSkinPointerUp(new PointerEventData(null) { pressPosition = new Vector2(10, 0), position = new Vector2(100, 0) });
            pages.OnSkinPointerUp(new PointerEventData(null) { pressPosition = new Vector2(10, 0), position = new Vector2(10, 50) });
            Assert.Equal(new[] { "next", "previous" }, turns);
        }

        [Fact]
        public void CounterStepsWithinItsRangeAndProgressBarShowsItsStart()
        {
            var canvas = Canvas();
            var root = Play.Ui("Counter", canvas);
            root.SetActive(false);
            // Counter and CounterProgressbar share one root. Their private buttons and texts are
            // set before activation.
            var counter = root.AddComponent<Counter>();
            Play.Set(counter, "_rightButton", Play.Ui<Button>("Right", root.transform, typeof(Image)));
            Play.Set(counter, "_leftButton", Play.Ui<Button>("Left", root.transform, typeof(Image)));
            var count = Play.Ui<Text>("Count", root.transform);
            Play.Set(counter, "_count", count);
            var progress = root.AddComponent<CounterProgressbar>();
            var progressText = Play.Ui<Text>("Progress", root.transform);
            Play.Set(progress, "_countText", progressText);
            root.SetActive(true);
            // One frame lets both run their setup. With no input, the counter shows x0 and the bar
            // shows 2/10.
            Play.Run("frames 1");
            Assert.Equal("x0", count.text);
            Assert.Equal("2/10", progressText.text);

            // At 0, Left keeps the value at 0, the bottom of the range.
            Play.Run("tap IntroCanvas/Counter/Left");
            Assert.Equal(0, counter.CurrentValue);
            // Twelve taps stop at 10, so the value is capped there. One tap left then gives 9.
            for (var i = 0; i < 12; i++) Play.Run("tap IntroCanvas/Counter/Right");
            Assert.Equal("x10", count.text);
            Play.Run("tap IntroCanvas/Counter/Left");
            Assert.Equal(9, counter.CurrentValue);
            Assert.Equal("x9", count.text);
        }

        /// <summary>
        /// Builds a tappable toggle of type T with one Icon child, then tries each field name the
        /// toggle types use. Play.Set throws MissingFieldException for a name T lacks, and that
        /// name is skipped, so one helper serves all four toggle types.
        /// </summary>
        private static T Toggle<T>(Transform canvas, string name) where T : Component
        {
            var go = Play.Ui(name, canvas, typeof(Image), typeof(Button));
            go.SetActive(false);
            var toggle = go.AddComponent<T>();
            var icon = Play.Ui<Image>("Icon", go.transform);
            foreach (var field in new[] { "_icon", "icon", "icon1" })
                try { Play.Set(toggle, field, icon); } catch (MissingFieldException) { }
            foreach (var pair in new[] { ("onState", On), ("offState", Off), ("onState1", On), ("offState1", Off) })
                try { Play.Set(toggle, pair.Item1, pair.Item2); } catch (MissingFieldException) { }
            return toggle;
        }

        [Fact]
        public void TogglesFlipTheirStateAndIconsAfterTheirAnimation()
        {
            var canvas = Canvas();
            var lite = Toggle<LiteToggle>(canvas, "Lite");
            lite.gameObject.SetActive(true);
            var states = new List<bool>();
            lite.OnToggle += states.Add;
            // The change is reported only when the toggle's animation ends. Nothing is reported at
            // the tap, and true arrives after 0.3 s.
            Play.Run("tap IntroCanvas/Lite");
            Assert.Empty(states);
            Play.Run("wait 0.3");
            Assert.Equal(new[] { true }, states);
            Assert.Same(On, lite.transform.Find("Icon").GetComponent<Image>().sprite);
            Play.Run("tap IntroCanvas/Lite", "wait 0.3");
            Assert.Equal(new[] { true, false }, states);
            Assert.Same(Off, lite.transform.Find("Icon").GetComponent<Image>().sprite);

            var text = Toggle<LiteToggleText>(canvas, "Text");
            // LiteToggleText also needs its two labels. A tap swaps the labels at once, but the
            // icon reaches x 62 only after the wait.
            var onText = Play.Ui<Text>("OnText", text.transform);
            var offText = Play.Ui<Text>("OffText", text.transform);
            Play.Set(text, "_onText", onText);
            Play.Set(text, "_offText", offText);
            text.gameObject.SetActive(true);
            Play.Run("tap IntroCanvas/Text");
            Assert.True(onText.enabled && !offText.enabled);
            Play.Run("wait 0.3");
            Assert.Equal(62f, ((RectTransform) text.transform.Find("Icon")).anchoredPosition.x, 2);
            // Setting the state from code moves the icon to -62 and swaps the labels, as a tap
            // does.
            text.SetState(false);
            Play.Run("wait 0.3");
            Assert.True(offText.enabled && !onText.enabled);
            Assert.Equal(-62f, ((RectTransform) text.transform.Find("Icon")).anchoredPosition.x, 2);

            // ButtonImageToggle starts on, with the On sprite. One tap sets IsOff and shows the
            // Off sprite.
            var image = Toggle<ButtonImageToggle>(canvas, "Image");
            image.gameObject.SetActive(true);
            Assert.Same(On, image.transform.Find("Icon").GetComponent<Image>().sprite);
            Play.Run("tap IntroCanvas/Image");
            Assert.True(image.IsOff);
            Assert.Same(Off, image.transform.Find("Icon").GetComponent<Image>().sprite);

            // The double toggle keeps a second icon with its own sprite pair, and one tap turns
            // both icons to Off.
            var pair = Toggle<ButtonDoubleImageToggle>(canvas, "Pair");
            var second = Play.Ui<Image>("Icon2", pair.transform);
            Play.Set(pair, "icon2", second);
            Play.Set(pair, "onState2", On);
            Play.Set(pair, "offState2", Off);
            pair.gameObject.SetActive(true);
            Play.Run("tap IntroCanvas/Pair");
            Assert.Same(Off, pair.transform.Find("Icon").GetComponent<Image>().sprite);
            Assert.Same(Off, second.sprite);
        }

        [Fact]
        public void InputFieldKeepsLettersAndDigitsSliderSnapsBackAndFilledBarFills()
        {
            var canvas = Canvas();
            var input = Play.Ui<LiteInputField>("Name", canvas);
            // Letters and digits are kept, Cyrillic ones included. Spaces, dashes and punctuation
            // are dropped, so a string of only dashes becomes empty.
            input.text = "Ab c-1!Жё";
            Assert.Equal("Abc1Жё", input.text);
            input.text = "--";
            Assert.Equal("", input.text);

            // The slider starts at 0.5. A drag that ends where it began makes it snap back to 0.5,
            // even after it was set to 0.9.
            var slider = Play.Ui<LiteSlider>("Slider", canvas);
            Assert.Equal(0.5f, slider.value);
            slider.value = 0.9f;
            Play.Run("drag IntroCanvas/Slider IntroCanvas/Slider");
            Assert.Equal(0.5f, slider.value);

            var background = Play.Ui("Background", canvas);
            background.SetActive(false);
            ((RectTransform) background.transform).sizeDelta = new Vector2(400, 20);
            var fill = Play.Ui<UIFilledBar>("Fill", background.transform, typeof(Image));
            fill.backgroundTransform = (RectTransform) background.transform;
            fill.fillAmount = 0.25f;
            var rect = (RectTransform) fill.transform;
            background.SetActive(true);
            Assert.Equal(new Vector2(0, rect.pivot.y), rect.pivot);
            Assert.Equal(-200f, rect.anchoredPosition.x);
            Assert.Equal(100f, rect.sizeDelta.x);
            // 0.5 * 400 = 200.
            fill.SetFillAmount(0.5f);
            Assert.Equal(200f, rect.sizeDelta.x);
        }

        [Fact]
        public void ConfirmPopupReportsTheChoiceThroughItsLiteButtonsAndCloses()
        {
            Canvas();
            var answers = new List<bool>();
            var popup = (ConfirmPopup) UIManager.Instance.Init("ConfirmPopup", canvasName: "IntroCanvas");
            // Loaded twice, it answers only the last caller and closes once, over the update notice.
            popup.Load("Stay?", "", new Action<bool>(b => answers.Add(!b)), "No", "Yes");
            popup.Load("Leave?", "Progress is kept", new Action<bool>(answers.Add), "No", "Yes");
            // Pushing onto the popup navigation controller shows the popup. The wait lets it open
            // before the screen is read.
            UIManager.Instance.PopupNavigationController.Push(popup);
            Play.Run("wait 0.5");
            var screen = Session.Screen();
            Assert.Contains("ConfirmPopup(Clone)/Root/Title: Leave?", screen);
            Assert.Contains("ConfirmPopup(Clone)/Root/Confirm/Label: Yes", screen);

            // Confirm passes true. Only the second callback runs, so the first one's !b never adds
            // false. After the close, Unity's == treats the destroyed popup as null.
            Play.Run("tap IntroCanvas/ConfirmPopup(Clone)/Root/Confirm", "wait 0.6");
            Assert.Equal(new[] { true }, answers);
            Assert.True(popup == null);
            Assert.DoesNotContain("Leave?", Session.Screen());
            Assert.Equal(1, UIManager.Instance.PopupNavigationController.OpenedViewAmount);
        }
    }
}
