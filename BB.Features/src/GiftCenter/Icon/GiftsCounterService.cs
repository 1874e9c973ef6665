/*
 * Tracks a gift count and a bonus count whose sum is Count, raising GiftsCountUpdated with that
 * sum whenever either part changes. It also stores the next gift date and raises CountdownUpdated
 * when it is set. Absolute gift counts carry a server time and are applied only when they are
 * newer than the last one applied.
 */
using System;

namespace BB.Features.GiftCenter.Icon
{
    public class GiftsCounterService : IGiftsCounterService
    {
        private DateTime _prevUpdateServerTime = DateTime.MinValue;

        private int _giftsCount;
        private int _bonusesCount;

        private int GiftsCount
        {
            get => _giftsCount;
            set
            {
                _giftsCount = value;
                // Reports the sum; for example, 2 gifts and 3 bonuses give 5.
                GiftsCountUpdated(Count);
            }
        }

        private int BonusesCount
        {
            get => _bonusesCount;
            set
            {
                _bonusesCount = value;
                GiftsCountUpdated(Count);
            }
        }

        public int Count => GiftsCount + BonusesCount;

        public event Action<int> GiftsCountUpdated = a => { };
        public event Action<DateTime> CountdownUpdated = a => { };

        public DateTime NextGiftDate { get; private set; } = DateTime.MinValue;

        public void SetCountdown(DateTime nextGiftDate)
        {
            NextGiftDate = nextGiftDate;
            CountdownUpdated(nextGiftDate);
        }

        public void AddGifts(int diff)
        {
            GiftsCount += diff;
        }
        
        public void SetGiftsCount(int count, DateTime updateServerTime)
        {
            // Older or equal times are ignored: after an update stamped 10:05, one stamped 10:03
            // changes nothing. AddGifts bypasses this check.
            if (updateServerTime > _prevUpdateServerTime)
            {
                _prevUpdateServerTime = updateServerTime;
                GiftsCount = count;
            }
        }

        public void SetBonusesCount(int count)
        {
            BonusesCount = count;
        }

        public void AddBonuses(int diff)
        {
            BonusesCount += diff;
        }
    }
}
