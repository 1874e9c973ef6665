/*
 * Joins the piggy break button view with the promo view contract.
 */
namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyPromoBreakButtonView : IPiggyBreakButtonView, IPiggyPromoView
    {
    }
}
