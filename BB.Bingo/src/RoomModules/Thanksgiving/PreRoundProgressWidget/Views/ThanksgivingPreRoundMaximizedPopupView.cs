/*
 * Maximized popup that shows the pre-round race inside a horizontal scroll area. The constructor
 * builds a ProgressScrollAreaNode the size of "race_container", with the scroll bar and a
 * bounceable scroll behavior driven by the game frame pulse, and re-raises its scroll as
 * ContentScrolled. SetContentView then supplies the content and the progress bar. ContentView
 * stays null until that call, so it must come before InitProgress and before showing, which both
 * use it. ShowAsync and HideAsync animate the "popup" states.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundMaximizedPopupView : Popup<Unit>,
        IThanksgivingPreRoundMaximizedPopupView,
        ICancallable
    {
        /// <summary>
        /// The empty default handler lets the scroll area forward events with no subscribers; the
        /// arguments are horizontal, then vertical.
        /// </summary>
        public event Action<float, float> ContentScrolled = (a, b) => { };

        private readonly ProgressScrollAreaNode _mapScrollAreaNode;
        private readonly IControlComponentHolder _popupStates;
        private readonly BounceableScrollBehavior _scrollBehavior;
        public IThanksgivingPreRoundMaximizedContentView ContentView { get; private set; }

        public ThanksgivingPreRoundMaximizedPopupView(ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            //--- base area
            var raceContainer = rootNode.FindById<ContainerNode>("race_container");
            // The scroll viewport matches the size of the container's bounding box.
            var bounds = raceContainer.BoundingRect.Size();

            var bar = rootNode.FindById<SpriteScrollBarNode>("scroll_bar");
            _scrollBehavior = new BounceableScrollBehavior(_rootNode.Game.FramePulse);
            _mapScrollAreaNode = new ProgressScrollAreaNode(_rootNode.Game, bounds)
            {
                BoundingRect = new Rectangle(bounds),
                HorizontalBar = bar,
                ScrollBehaviour = _scrollBehavior,
            };

            // The container takes ownership of the scroll area as well as holding it as a child.
            raceContainer.AddOwnership(_mapScrollAreaNode);
            raceContainer.AddChild(_mapScrollAreaNode);

            _mapScrollAreaNode.Scroll += (h, v) =>
            {
                ContentScrolled(h, v);
            };

            _popupStates = rootNode.FindById<IControlComponentHolder>("popup");

            HandleCloseButton(_rootNode.FindById<AbstractButtonNode>("close_btn"));
        }

        public void SetContentView(IThanksgivingPreRoundMaximizedContentView view)
        {
            ContentView = view;

            AddOwnership(view);
            _mapScrollAreaNode.AddContent(view.Content);
            // The content size is taken from the content's own bounding box after it is added.
            _mapScrollAreaNode.ContentSize = view.Content.BoundingRect.Size();

            _mapScrollAreaNode.HProgressNode = ContentView.RaceContent;
        }

        /// <summary>
        /// Sets the bar's range from 0 to maxValue at the given value, then passes the same value
        /// to the scroll area's HProgress. For example, 40 of 120 puts the bar a third of the way
        /// along.
        /// </summary>
        public void InitProgress(int value, int maxValue)
        {
            _mapScrollAreaNode.HProgressNode.Numeric.SetValues(0, value, maxValue);
            _mapScrollAreaNode.HProgress = value;
        }

        public void SetupScrollBehaviour(float damping, float resistance)
        {
            _scrollBehavior.Damping = damping;
            _scrollBehavior.Resistance = resistance;
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("unwrap");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("wrap");
        }

        /// <summary>
        /// The grand reward blinks only while the popup is shown.
        /// </summary>
        protected override void OnShowed()
        {
            base.OnShowed();
            ContentView.GrandRewardComponent.SetBlinkState(true);
        }

        protected override void OnHid()
        {
            base.OnHid();
            ContentView.GrandRewardComponent.SetBlinkState(false);
        }
    }
}
