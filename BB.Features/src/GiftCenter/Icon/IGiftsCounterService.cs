/*
 * Counts gifts and bonuses and holds the next gift time. Counts can be set outright or changed by
 * a diff, and two events report count and countdown updates.
 */
using System;

namespace BB.Features.GiftCenter.Icon {
    public interface IGiftsCounterService {
        event Action<int> GiftsCountUpdated;
        event Action<DateTime> CountdownUpdated;
        int Count { get; }
        DateTime NextGiftDate { get; }
        void SetCountdown(DateTime nextGiftDate);
        void AddGifts(int diff);
        void SetGiftsCount(int count, DateTime updateServerTime);
        void SetBonusesCount(int count);
        void AddBonuses(int diff);
    }
}
