/*
 * Declares an info page that receives a video player view to show.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using BB.Features.Video.Player;

    internal interface IExplanationVideoInfoPage : IPurchaseBundlesInfoPage {
        void SetVideoPlayerView(IVideoPlayerView videoPlayerView);
    }
}
