using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Dice.Common.Views
{
    /// <summary>
    /// Popup with the rewards of a completed side mission.
    /// </summary>
    internal interface ISideMissionRewardsPopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
