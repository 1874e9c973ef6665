/*
 * Overlay view for the map friends tutorial that looks up its container, friend button state
 * control and request count text when constructed, and re-raises clicks of the tutorial friends
 * button as OpenFriendCenterButtonClicked. The friend center button is switched between
 * "highlight", "hide" and "none" states. Setup wraps the container in a scalable node and adds two
 * display-mode behaviors that drive the progress bars for tooltips 5 and 7. The behaviors are
 * owned by the control, and OnDispose disposes the scale wrapper.
 */
namespace BB.App.Tutorial.Common.Friends.Bsn.Views
{
    using System;
    using BB.App.Tutorial.Common.Friends.Bsn.Models;
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;

    /// <inheritdoc cref="IMapFriendsTutorialOverlay" />
    internal class MapFriendsTutorialOverlay : UiControl, IMapFriendsTutorialOverlay
    {
        private readonly AbstractNode _overlayContainer;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _friendsCenterStates;
        private readonly AbstractTextRendererNode _requestsAmount;
        /// <summary>
        /// Assigned only in Setup; OnDispose goes through DisposeIfNotNull, so disposing before
        /// Setup runs leaves it untouched.
        /// </summary>
        private IDisposable _overlayScale;

        /// <inheritdoc />
        public event Action OpenFriendCenterButtonClicked = () => {};

        /// <inheritdoc />
        public MapFriendsTutorialOverlay(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _overlayContainer = rootNode.FindByIdAndVerify<AbstractNode>("overlay_container");
            _friendsCenterStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("friends_btn_control");
            _requestsAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("requests_amount");

            // The event starts with an empty delegate, so it can be raised here without a null
            // check.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("tutorial_friends_btn").Clicked += () =>
            {
                this.OpenFriendCenterButtonClicked();
            };
        }

        /// <inheritdoc />
        public void Setup(MapFriendsTutorialConfig config)
        {
            _overlayScale = _overlayContainer.WrapWithScalableNode(config.OverlayScales, config.OverlayRatios);
            // Progress bar id built from the tooltip index, e.g. AcceptFriendship (5) gives
            // "scale_pbar_step_5" and SearchFriends (7) gives "scale_pbar_step_7".
            base.AddOwnership(_rootNode.AddDisplayModeChangedBehavior(new ProgressBarValueFromScaleBehavior(
                config.AcceptFriendshipProgressScales,
                config.AcceptFriendshipProgressRatios,
                $"scale_pbar_step_{MapFriendsTutorialTooltipIds.AcceptFriendship}")));
            base.AddOwnership(_rootNode.AddDisplayModeChangedBehavior(new ProgressBarValueFromScaleBehavior(
                config.OpenSearchFriendsTooltipScales,
                config.OpenSearchFriendsTooltipRatios,
                $"scale_pbar_step_{MapFriendsTutorialTooltipIds.SearchFriends}")));
        }

        /// <inheritdoc />
        public void HighlightFriendCenterButton()
        {
            // "highlight", "hide" and "none" are the three states used here; the hide variants
            // differ only in whether the state is named as animated by the calling method.
            _friendsCenterStates.ToState("highlight");
        }

        /// <inheritdoc />
        public void HideFriendCenterButtonAnimated()
        {
            _friendsCenterStates.ToState("hide");
        }

        /// <inheritdoc />
        public void HideFriendCenterButton()
        {
            _friendsCenterStates.ToState("none");
        }

        /// <inheritdoc />
        public void SetFriendCenterIndication(int amount)
        {
            // The number is shown as is, e.g. 3 shows "3", with no clamping or formatting.
            _requestsAmount.SetText(amount.ToString());
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // The scale wrapper is released before the base disposal releases the owned behaviors.
            _overlayScale.DisposeIfNotNull();
            base.OnDispose();
        }
    }
}
