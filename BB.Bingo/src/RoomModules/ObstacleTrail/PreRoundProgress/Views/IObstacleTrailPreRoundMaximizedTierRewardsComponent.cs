/*
 * Per-tier rewards part of the pre-round widget, exposing a rewards component and locked, unlocked
 * and completed states.
 */
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal interface IObstacleTrailPreRoundMaximizedTierRewardsComponent
    {
        IRewardsComponent RewardsComponent { get; }

        void SetLocked();
        void SetUnlocked();
        void SetCompleted();
    }
}
