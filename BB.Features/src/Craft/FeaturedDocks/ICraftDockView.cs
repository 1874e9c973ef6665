/*
 * The craft dock's content view, switched between expired, expiring at a given time, counter and
 * market counter displays, and reset back.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Craft.FeaturedDocks
{
    internal interface ICraftDockView : IContentView, IDisposableOwner
    {
        void AsExpired();

        void AsExpiredIn(DateTime time);

        void AsNewCounter(int balance);

        void Reset();

        void AsNewMarketCounter(int balance);
    }
}
