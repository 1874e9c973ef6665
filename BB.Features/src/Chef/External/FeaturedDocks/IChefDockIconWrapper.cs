/*
 * Lockable, disposable dock icon wrapper that raises countdown-stopped and view-updated events and
 * shows mission progress asynchronously.
 */
using System;
using System.Threading.Tasks;
using BB.Features.FeaturedDocks.Views;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal interface IChefDockIconWrapper : ILockableDockIconWrapper, IDockIconWrapper, IDisposable
    {
        event Action CountdownStopped;
        event Action ViewUpdated;
        Task ShowMissionProgressAsync();
    }
}
