/*
 * Started and stopped explicitly, the service raises events as promos activate or end and as
 * round-active promos change. It answers queries about active promos by type, gives typed lookup,
 * and finds the longest round promo that matches a predicate.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.Room.Common.Promo
{
    public interface IBingoRoomPromosService
    {
        event Action<IPromo> PromoActivated;

        event Action RoundActivePromosUpdated;

        event Action<IPromo> PromoEnded;

        void Start();
        void Stop();
        
        bool IsPromoActive(PromoType type);
        bool IsAnyPromoActive(params PromoType[] types);
        bool IsAnyPromoActiveInRound(params PromoType[] types);
        bool TryGetActivePromo<T>(PromoType type, out T promo) where T : class, IPromo;
        bool TryGetLongestRoundPromo(out IPromo promo, Predicate<IPromo> predicate);
        IReadOnlyList<IPromo> GetActivePromos();
    }
}
