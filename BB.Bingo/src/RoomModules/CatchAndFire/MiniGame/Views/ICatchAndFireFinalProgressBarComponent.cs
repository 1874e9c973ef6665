/*
 * Declares the final progress bar. It is set up from a minimum, current and maximum value,
 * animated through returned actions, switched between static, action and finish states, and
 * reports changes through ProgressChanged.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Views.Components;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireFinalProgressBarComponent : IDisposable
    {
        event Action<float> ProgressChanged;

        IRewardsComponent RewardsComponent { get; }

        void InitializeProgressBar(int minValue, float currentValue, int maxValue);
        /// <summary>
        /// Returns an action instead of running it, so the caller decides when the animation plays;
        /// the duration is in milliseconds.
        /// </summary>
        AbstractAction GetAnimatedProgressAction(float progress, int durationMs);
        void SetStaticState();
        void SetActionState();
        Task SetFinishStateAsync();
        void InitializeExtraRewardsTimer(DateTime expiration, bool isWon);
        void HideRewards();
    }
}
