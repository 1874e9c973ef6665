/*
 * Lockable coloring dock icon that signals when its icon has been created and takes balance and
 * progress updates as ints.
 */
using System;
using BB.Features.FeaturedDocks.Views;

namespace BB.Features.Coloring.FeaturedDocks
{
    internal interface IColoringDockIconWrapper : ILockableDockIconWrapper
    {
        event Action DockIconCreated;
        void UpdateBalance(int balance);
        void UpdateProgress(int progress);
    }
}
