/*
 * View that is told when a promo starts or expires and is given timer text to show.
 */
namespace BB.Bingo.Room.Common.Promo
{
    public interface IPromoTimerView
    {
        void PromoStarted();
        void SetPromoTimerText(string text);
        void PromoExpired();
    }
}
