using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    /// <summary>
    /// Tells that the pantry pass has expired.
    /// </summary>
    internal interface IChefPantryPassExpiredPopup : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
