/*
 * Read-only promo data: a type and city, start and end times with an infinite flag, and flags that
 * affect display.
 */
using System;

namespace BB.Bingo.Room.Common.Promo
{

    public interface IPromo
    {
        bool IsActive { get; }
        bool IsInfinite { get; }
        PromoType Type { get; }
        int CityId { get; }
        DateTime StartTime { get; }
        DateTime EndTime { get; }
        bool IsSilent { get; }
        bool IsTimerEnabled { get; }
        string BadgeAssetName { get; }
    }

}
