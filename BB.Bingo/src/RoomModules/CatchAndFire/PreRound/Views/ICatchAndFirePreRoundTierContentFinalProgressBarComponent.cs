/*
 * Declares the disposable final progress bar of the pre-round tier content. It is set from a
 * minimum, current and maximum value and has an extra-rewards timer that also takes whether the
 * rewards were won.
 */
using System;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundTierContentFinalProgressBarComponent : IDisposable
    {
        IRewardsComponent RewardsComponent { get; }

        void InitializeProgressBar(int minValue, float currentValue, int maxValue);
        void InitializeExtraRewardsTimer(DateTime expiration, bool isWon);
    }
}
