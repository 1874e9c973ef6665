/*
 * Joins the piggy main popup contract with the promo view contract.
 */
namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyPromoMainPopup : IPiggyMainPopup, IPiggyPromoView
    {
    }
}
