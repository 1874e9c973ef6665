/*
 * Tracks whether teams are locked, raises Unlocking and Unlocked events, and unlocks either
 * asynchronously or synchronously.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Teams.Common
{
    public interface ITeamsFeatureStateHolder : IDisposable
    {
        event Action Unlocking;

        event Action Unlocked;

        bool IsLocked { get; }

        Task UnlockAsync(System.Threading.CancellationToken token);

        void SetUnlocked();
    }
}
