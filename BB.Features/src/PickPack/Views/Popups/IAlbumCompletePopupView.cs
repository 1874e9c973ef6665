using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.PickPack.Views.Popups
{
    /// <summary>
    /// Shareable popup shown when the album is completed, with its rewards.
    /// </summary>
    internal interface IAlbumCompletePopupView : IShareablePopupView, IContentViewWithResult<Unit>, IHidablePopup
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
