/*
 * Coloring dock view that is set by calls to one of its states: expired, expiring at a given time,
 * a new-items counter or progress. Bonus visibility and a reset are set the same way.
 */
using System;
using BB.Assets;

namespace BB.Features.Coloring.FeaturedDocks
{
    internal interface IColoringDockView : IContentView
    {
        void AsExpired();
        void AsExpiredIn(DateTime time);
        void AsNewCounter(int amount);
        void AsProgress(int value);
        void SetBonusVisibility(bool isShown);
        void Reset();
    }
}
