/*
 * Popup that plays the explanation video while it is on screen. Both the OK and close buttons
 * close it, and Enter triggers OK when keyboard settings allow. SetVideoPlayerView must run before
 * the popup is shown, because showing and hiding start and stop that player.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Video.Player;
using BB.MonosyneExt;
using BB.ScreenTracking;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ExplanationVideo.VideoPopup
{
    /// <summary>
    /// Screen-tracking name for this popup.
    /// </summary>
    [ScreenTracking("ExplanationVideo")]
    internal class ExplanationVideoPopupView : Popup<Unit>, IExplanationVideoPopupView
    {
        private IVideoPlayerView _videoPlayerView = null!;

        public ExplanationVideoPopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            AbstractButtonNode okButton = _rootNode.FindById<AbstractButtonNode>("btn_ok");

            HandleCloseButton(okButton);
            HandleCloseButton(_rootNode.FindById<AbstractButtonNode>("btn_close"));

            // The Enter key is bound to the OK button only when the keyboard settings enable it.
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Sizes the player to the placeholder's bounds and adds it as a child.
        /// </summary>
        public void SetVideoPlayerView(IVideoPlayerView videoPlayerView)
        {
            ContainerNode videoPlaceholder = _rootNode.FindById<ContainerNode>("videoPlaceholder");

            videoPlayerView.Size = videoPlaceholder.BoundingRect.Size();
            
            videoPlaceholder.AddChild(videoPlayerView);

            _videoPlayerView = videoPlayerView;
        }

        protected override void OnShowed()
        {
            // Playback starts before the base show handling runs.
            _videoPlayerView.Play();
            
            base.OnShowed();
        }

        protected override void OnHid()
        {
            // Playback stops before the base hide handling runs, so the video does not keep
            // playing after the popup is hidden.
            _videoPlayerView.Stop();
            
            base.OnHid();
        }
    }
}
