/*
 * Extends the piggy data view with a promo id setter.
 */
namespace BB.Features.Piggy.Common.Views
{
    public interface IPiggyPromoView : IPiggyDataContentView
    {
        void SetPromo(int promoId);
    }
}
