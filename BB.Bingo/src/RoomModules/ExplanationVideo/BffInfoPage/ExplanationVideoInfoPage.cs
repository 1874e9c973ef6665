/*
 * Hosts a video player inside an embedded info page and plays it only while the page is active.
 * SetVideoPlayerView must run before Activate or Deactivate, because the player field holds
 * nothing until then. The player is attached under the page's "videoPlaceholder" node.
 */
using Monosyne;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Features.Video.Player;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ExplanationVideo.BffInfoPage
{
    internal class ExplanationVideoInfoPage : UiControl, IExplanationVideoInfoPage
    {
        private IVideoPlayerView _videoPlayerView = null!;
        
        public ExplanationVideoInfoPage(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public void Activate()
        {
            _videoPlayerView.Play();
        }

        public void Deactivate()
        {
            _videoPlayerView.Stop();
        }

        /// <summary>
        /// The player is sized to the placeholder's bounding rectangle before it is added, so it
        /// fills exactly the area the layout reserves for it.
        /// </summary>
        public void SetVideoPlayerView(IVideoPlayerView videoPlayerView)
        {
            ContainerNode videoPlaceholder = _rootNode.FindById<ContainerNode>("videoPlaceholder");

            videoPlayerView.Size = videoPlaceholder.BoundingRect.Size();

            videoPlaceholder.AddChild(videoPlayerView);

            _videoPlayerView = videoPlayerView;
        }
    }
}
