/*
 * Popup for the explanation video that takes a video player view, has a Unit result and follows
 * the ICancallable contract.
 */
using BB.Assets;
using BB.Assets.Validation;
using BB.Controllers;
using BB.Features.Video.Player;
using Monosyne;

namespace BB.Bingo.RoomModules.ExplanationVideo.VideoPopup
{
    internal interface IExplanationVideoPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        [ContentUsage(IsEnabled = true)]
        void SetVideoPlayerView(IVideoPlayerView videoPlayerView);
    }
}
