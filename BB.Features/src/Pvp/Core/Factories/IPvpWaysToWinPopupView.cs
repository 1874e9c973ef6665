using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Pvp.Core.Factories
{
    /// <summary>
    /// The ways-to-win popup, shown and hidden through its states.
    /// </summary>
    internal interface IPvpWaysToWinPopupView : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
