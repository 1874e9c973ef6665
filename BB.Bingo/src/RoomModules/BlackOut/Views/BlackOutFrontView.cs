/*
 * Scene view placed over the room that holds the play button and the open animation. It relays the
 * button's Clicked event as PlayButtonClicked. It plays the animation by moving the "curtains"
 * component holder to its "play" state and returns a task that completes with that transition.
 */
namespace BB.Bingo.RoomModules.BlackOut.Views
{
    using BB.Assets;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using MonosyneExt.Utils;
    using ScreenTracking;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    [ScreenTracking("blackout")]
    internal class BlackOutFrontView : UiControl, IBlackOutFrontView
    {
        private const string PlayState = "play";
        private const string ControlComponentHolderId = "curtains";
        /// <summary>
        /// Both ids are "curtains", so the button and the component holder are looked up under the
        /// same id.
        /// </summary>
        private const string PlayButtonId = "curtains";

        private readonly IControlComponentHolder _curtains;
        private readonly AbstractButtonNode _playButton;

        /// <summary>
        /// Starts with an empty handler so OnPlayButtonClicked can raise it without a null check.
        /// </summary>
        public event Action PlayButtonClicked = () => { };

        public BlackOutFrontView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _curtains = _rootNode.FindById<IControlComponentHolder>(ControlComponentHolderId);
            _playButton = _rootNode.FindById<AbstractButtonNode>(PlayButtonId);
            _playButton.Clicked += OnPlayButtonClicked;
        }

        /// <summary>
        /// The token is not passed on to ToStateAsync; the controller checks cancellation after the
        /// task ends.
        /// </summary>
        public Task PlayOpenAnimationAsync(CancellationToken token)
        {
            return _curtains.ToStateAsync(PlayState);
        }

        public void SetPlayButtonEnabled(bool enabled)
        {
            _playButton.Disabled = !enabled;
        }

        private void OnPlayButtonClicked()
        {
            PlayButtonClicked();
        }
    }
}
