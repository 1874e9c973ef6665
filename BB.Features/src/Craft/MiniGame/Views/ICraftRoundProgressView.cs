/*
 * Shows a round's progress with its tier progressive views and spent-symbol count. It is set up
 * with SetupRoundProgress and then animated through the actions and tasks below.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Craft.MiniGame.Views
{
    internal interface ICraftRoundProgressView : IContentView, IDisposableOwner
    {
        IReadOnlyList<ICraftTierProgressiveView> TierProgressiveViews { get; }
        IFramePulse FramePulse { get; }

        void SetupRoundProgress(IReadOnlyList<ICraftTierProgressiveView> tiers, float progress, int spentSymbols);

        /// <summary>
        /// Moves both the progress value and the spent-symbol count from their old to their new
        /// values over durationMs. It is returned as an interval action for the caller to run or
        /// sequence.
        /// </summary>
        AbstractIntervalAction GetIncreaseProgressAction(float oldProgress, float newProgress, int oldSymbolsSpent, int newSymbolsSpent, int durationMs);

        Task GetPotStartAnimationActionAsync();

        Task GetPotEndAnimationActionAsync();

        Task GetProgressBarShowActionAsync();

        Task GetProgressBarHideActionAsync();
    }
}
