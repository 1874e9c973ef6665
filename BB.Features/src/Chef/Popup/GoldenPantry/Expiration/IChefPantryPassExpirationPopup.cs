using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Chef.Popup.GoldenPantry.Expiration
{
    /// <summary>
    /// Tells that the pantry pass has expired; shows and hides with its own animation.
    /// </summary>
    internal interface IChefPantryPassExpirationPopup : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
