/*
 * Disposable manager that raises promo ending and round update events and checks which promo types
 * are active. It finds the longest round promo that has a timer, optionally filtered by a
 * predicate, and takes a view for that timer.
 */
using System;

namespace BB.Bingo.Room.Common.Promo
{
    public interface IPromosManager : IDisposable
    {
        event Action<IPromo> PromoEnded;
        event Action PromosEnded;
        event Action RoundPromoUpdated;

        bool TryGetLongestRoundPromoWithTimer(out IPromo promo);
        bool TryGetLongestRoundPromoWithTimer(out IPromo promo, Predicate<IPromo> predicate);
        bool IsAnyPromoActiveInRound(params PromoType[] types);
        bool IsAnyPromoActive(params PromoType[] types);

        void SetLongestPromoTimerView(IPromoTimerView view);
    }
}
