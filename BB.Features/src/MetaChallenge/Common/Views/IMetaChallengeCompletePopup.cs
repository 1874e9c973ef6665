using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Features.MetaChallenge.Common.Views
{
    /// <summary>
    /// The result says whether the user closed the popup or closed it and shared.
    /// </summary>
    public interface IMetaChallengeCompletePopup : IContentViewWithResult<MetaChallengeCompletePopupResult>, ICancallable
    {
        RewardsComponent RewardsComponent { get; }
    }

    public enum MetaChallengeCompletePopupResult
    {
        Close,
        CloseAndShare,
        // The complete popup's names (share checkbox on or off); the controller reads CloseAndShare.
        Share = CloseAndShare,
        DoNotShare = Close
    }
}
