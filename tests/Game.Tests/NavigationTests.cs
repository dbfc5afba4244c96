/*
 * Exercises both navigation stacks on the Loading scene's IntroCanvas. The popup stack uses popups
 * from UIManager, and the panel stack uses panels built here by MakePanel. Which view is shown is
 * read from its CanvasGroup alpha, and popped popups are checked for destruction after one frame.
 * Panel tests wait 0.4 seconds after each push or pop so the DoTween zoom can finish before alpha
 * is read. They cover moving a stacked panel to the top, PopAll with its completion callback, and
 * the root panel shown again afterwards.
 */
using System.Collections.Generic;
using Game.UI;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The popup and panel stacks every menu goes through.
    public class NavigationTests
    {
        /// <summary>
        /// Alpha 0 means hidden and 1 means shown, read from the CanvasGroup on the view's own
        /// object.
        /// </summary>
        private static float Alpha(UIView view) => view.GetComponent<CanvasGroup>().alpha;

        [Fact]
        public void PopupStackHidesThePreviousAndShowsItAgainOnceOnPop()
        {
            Play.Start("Loading");
            var nav = new UIPopupNavigationController();
            UIView Init(string name) => UIManager.Instance.Init(name, canvasName: "IntroCanvas");
            var first = Init("AlertPopup");
            var second = Init("ConfirmPopup");
            // A freshly initialised popup stays hidden until it is pushed.
            Assert.Equal(0f, Alpha(first));

            nav.Push(first);
            nav.Push(second);
            Assert.Equal(0f, Alpha(first));
            Assert.Equal(1f, Alpha(second));
            Assert.True(nav.Pop());
            Play.Run("frames 1");
            // Unity's overloaded == is true for a destroyed object, so this shows the popped popup
            // was destroyed within one frame.
            Assert.True(second == null);
            Assert.Equal(1f, Alpha(first));
            Assert.Equal(1, nav.OpenedViewAmount);

            // Without the previous-popup animation the one below stays as it is.
            var third = Init("ConfirmPopup");
            // Passing false as the third argument leaves the popup underneath untouched, so first
            // stays at alpha 1.
            nav.Push(third, true, false);
            Assert.Equal(1f, Alpha(first));
            Assert.True(nav.Pop());
            Assert.True(nav.Pop());
            Play.Run("frames 1");
            Assert.True(first == null && third == null);
            Assert.Equal(0, nav.OpenedViewAmount);
            // Pop on an empty stack returns false instead of throwing.
            Assert.False(nav.Pop());

            // Three deep, each pop shows the one below again.
            var views = new[] { Init("AlertPopup"), Init("ConfirmPopup"), Init("ConfirmPopup") };
            foreach (var view in views) nav.Push(view);
            // Two pops from three views leave views[0] on top, and it is shown again.
            Assert.True(nav.Pop() && nav.Pop());
            Assert.Equal(1f, Alpha(views[0]));
        }

        /// <summary>
        /// Builds a panel from scratch: a CanvasGroup object with a Root child, an
        /// AlertPopupTransition wired with ZoomIn and ZoomOut effects through Play.Set, and a Panel
        /// using DoTween. The object stays inactive until every field is set, so Unity runs Awake
        /// on the added components only after that.
        /// </summary>
        private static Panel MakePanel(string name)
        {
            var go = Play.Ui(name, GameObject.Find("IntroCanvas").transform, typeof(CanvasGroup));
            go.SetActive(false);
            var root = Play.Ui("Root", go.transform, typeof(CanvasGroup));
            var transition = go.AddComponent<AlertPopupTransition>();
            Play.Set(transition, "uiRects", new[] { Resources.Load<UIAnimationEffect>("UI/Effects/ZoomIn"), Resources.Load<UIAnimationEffect>("UI/Effects/ZoomOut") });
            Play.Set(transition, "_pushEffectType", EUIAnimationEffect.ZoomIn);
            Play.Set(transition, "_popEffectType", EUIAnimationEffect.ZoomOut);
            Play.Set(transition, "_rootTransform", root.transform);
            Play.Set(transition, "_rootCanvasGroup", root.GetComponent<CanvasGroup>());
            var panel = go.AddComponent<Panel>();
            panel.UiAnimationType = EUIAnimationType.DoTween;
            panel.UiTransition = transition;
            go.SetActive(true);
            return panel;
        }

        [Fact]
        public void PanelStackSwapsShowsAfterThePopAndPopsAll()
        {
            Play.Start("Loading");
            var root = MakePanel("Root");
            // App.Instance is given as CoroutineEntryPoint before any push.
            var nav = new UIPanelNavigationController { CoroutineEntryPoint = App.Instance };
            // Registering the controller on root makes root the CurrentView once the stack is
            // empty.
            root.SetNavigationController(nav);
            var a = MakePanel("PanelA");
            var b = MakePanel("PanelB");
            // Both panels are hidden up front, so their first push starts at alpha 0.
            a.Hide(true);
            b.Hide(true);

            nav.Push(a);
            Assert.Equal(0f, Alpha(a));
            // Straight after Push the panel is still at alpha 0, and it reaches 1 only once the
            // 0.4-second transition has run.
            Play.Run("wait 0.4");
            Assert.Equal(1f, Alpha(a));
            nav.Push(b);
            Play.Run("wait 0.4");
            Assert.Equal(0f, Alpha(a));
            Assert.Equal(1f, Alpha(b));
            Assert.Same(b, nav.CurrentView);

            // Pushing a panel already on the stack brings it to the top.
            nav.Push(a);
            Play.Run("wait 0.4");
            // Views lists panels from bottom to top. Pushing a again moved it above b instead of
            // adding a second entry.
            Assert.Equal(new[] { b, a }, nav.Views);
            Assert.Same(a, nav.CurrentView);
            Assert.Equal(1f, Alpha(a));
            Assert.Equal(0f, Alpha(b));

            Assert.True(nav.Pop());
            Play.Run("wait 0.4");
            Assert.Same(b, nav.CurrentView);
            Assert.Equal(1f, Alpha(b));
            Assert.Equal(0f, Alpha(a));

            var done = new List<bool>();
            nav.OnPopAllComplete = () => done.Add(true);
            nav.Push(a);
            Play.Run("wait 0.4");
            // PopAll empties the stack, leaves both panels hidden and calls OnPopAllComplete
            // exactly once. After that, Pop returns false.
            nav.PopAll(true, true);
            Play.Run("wait 1");
            Assert.Empty(nav.Views);
            Assert.Equal(0f, Alpha(a));
            Assert.Equal(0f, Alpha(b));
            Assert.Same(root, nav.CurrentView);
            Assert.Single(done);
            Assert.False(nav.Pop());
        }

        [Fact]
        public void PanelStackTakesANameAlikePanelAndTheTopAgainAndPopAllShowsTheHiddenRoot()
        {
            Play.Start("Loading");
            var root = MakePanel("Root");
            var nav = new UIPanelNavigationController { CoroutineEntryPoint = App.Instance };
            root.SetNavigationController(nav);
            var a = MakePanel("PanelA");
            var p = MakePanel("Panel");
            a.Hide(true);
            p.Hide(true);

            // A push with both flags set hides root, so its alpha drops to 0.
            nav.Push(a, true, true);
            Play.Run("wait 0.4");
            Assert.Equal(0f, Alpha(root));
            // "Panel" is a panel of its own beside "PanelA"; pushed again on top, it stays there.
            nav.Push(p);
            Play.Run("wait 0.4");
            // Pushing the top panel again leaves the stack as a then p. Although p's name is a
            // prefix of PanelA, it is kept as a separate panel.
            nav.Push(p);
            Play.Run("wait 0.4");
            Assert.Equal(new[] { a, p }, nav.Views);
            Assert.Same(p, nav.CurrentView);
            Assert.Equal(1f, Alpha(p));

            // Even with false as the first argument, PopAll clears the stack, and root, hidden by
            // the earlier push, returns to alpha 1.
            nav.PopAll(false, true);
            Play.Run("wait 1");
            Assert.Empty(nav.Views);
            Assert.Same(root, nav.CurrentView);
            Assert.Equal(1f, Alpha(root));
        }
    }
}
