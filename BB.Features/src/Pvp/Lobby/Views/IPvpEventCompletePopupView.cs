using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.Pvp.Lobby.Views
{
    /// <summary>
    /// Popup shown when the event is finished, with the round rewards.
    /// </summary>
    internal interface IPvpEventCompletePopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
