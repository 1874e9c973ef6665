/*
 * Joins the piggy break popup contract with the promo view contract.
 */
namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyPromoBreakPopup : IPiggyBreakPopup, IPiggyPromoView
    {
    }
}
