/*
 * Joins the piggy info page view with the promo view contract.
 */
namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyPromoInfoPageView : IPiggyInfoPageView, IPiggyPromoView
    {
    }
}
