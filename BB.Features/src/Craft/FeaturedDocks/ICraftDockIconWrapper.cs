/*
 * A lockable dock icon wrapper for craft that signals when its icon is created and accepts
 * separate balance and market balance updates.
 */
using BB.Features.FeaturedDocks.Views;
using System;

namespace BB.Features.Craft.FeaturedDocks
{
    internal interface ICraftDockIconWrapper : ILockableDockIconWrapper
    {
        event Action DockIconCreated;

        void UpdateBalance(int balance);

        void UpdateMarketBalance(int marketSymbolsBalance);
    }
}
