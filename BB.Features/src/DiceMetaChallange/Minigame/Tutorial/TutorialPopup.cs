/*
 * Tutorial popup with two panels in one scene: a rules animation and a video panel. The
 * constructor finds the buttons of both panels by id and passes the close button and btn_play to
 * HandleCloseButton. It wires the show-video and close-video buttons to swap the panels through
 * their state holders. SetVideoPlayerView must be called before either video button is clicked,
 * since both handlers use the stored player view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Video.Player;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;

namespace BB.Features.DiceMetaChallange.Minigame.Tutorial
{
    internal class TutorialPopup : Popup<Unit>, ITutorialPopup
    {
        private readonly IControlComponentHolder _videoControlComponentHolder;
        private readonly IControlComponentHolder _tutorialControlComponentHolder;
        private readonly ContainerNode _videoPlayerPlaceHolder;
        private IVideoPlayerView _videoPlayerView;

        public TutorialPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var popupRootNode = rootNode.FindById<ContainerNode>("popup_root");
            var playButton = popupRootNode.FindById<AbstractButtonNode>("btn_show_video");
            var closeButton = popupRootNode.FindById<AbstractButtonNode>("btn_close");
            var playButton2 = popupRootNode.FindById<AbstractButtonNode>("btn_play");
            // The rules state holder is looked up from rootNode, not from popup_root.
            _tutorialControlComponentHolder = rootNode.FindById<IControlComponentHolder>("rules_anim");

            var popupVideoRootNode = rootNode.FindById<ContainerNode>("popup_video");
            var closeVideoButton = popupVideoRootNode.FindById<AbstractButtonNode>("btn_close");
            // The video panel's state holder is found by the same id as the panel container,
            // popup_video.
            _videoControlComponentHolder = popupVideoRootNode.FindById<IControlComponentHolder>("popup_video");

            _videoPlayerPlaceHolder = popupVideoRootNode.FindById<ContainerNode>("videoPlaceholder");

            HandleCloseButton(closeButton);
            HandleCloseButton(playButton2);
            playButton.Clicked += OnShowVideoButtonClicked;
            closeVideoButton.Clicked += OnCloseVideoButtonClicked;
        }

        /// <summary>
        /// Sizes the player to the placeholder's bounding rectangle before adding it, using the
        /// placeholder's size at call time.
        /// </summary>
        public void SetVideoPlayerView(IVideoPlayerView videoPlayerView)
        {
            videoPlayerView.Size = _videoPlayerPlaceHolder.BoundingRect.Size();
            _videoPlayerPlaceHolder.AddChild(videoPlayerView);
            _videoPlayerView = videoPlayerView;
        }

        /// <summary>
        /// Stops playback first, then waits for the video panel's "hide" state before returning the
        /// rules animation to "static".
        /// </summary>
        private async void OnCloseVideoButtonClicked()
        {
            _videoPlayerView.Stop();
            await _videoControlComponentHolder.ToStateAsync("hide");
            _tutorialControlComponentHolder.ToState("static");
        }

        /// <summary>
        /// Hides the rules animation and waits for the video panel's "show" state; only then does
        /// playback start.
        /// </summary>
        private async void OnShowVideoButtonClicked()
        {
            _tutorialControlComponentHolder.ToState("hide");
            await _videoControlComponentHolder.ToStateAsync("show");
            _videoPlayerView.Play();
        }
    }
}
