/*
 * Lobby progress bar and its milestones. Milestone views are supplied from outside, progress is
 * either set directly or animated, and milestones are addressed by an int id for tooltips, arena
 * key collection and reward collection.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Communication.Models;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpLobbyPersonalProgressComponent
    {
        void SetMilestones(IReadOnlyList<IPvpProgressMilestoneView> milestones);
        void SetProgress(PvpProgressModel progress);
        void ShowRoundBadge(int roundNumber);
        void ShowMilestoneRewardsTooltip(int milestoneId);
        Task CollectArenaKeyAsync(int milestoneId);
        Task CollectRewardsAsync(int milestoneId);
        /// <summary>
        /// Takes the start and end progress values and the total, and is the only member that
        /// accepts a cancellation token.
        /// </summary>
        Task UpdateProgressAsync(int startProgress, int endProgress, int totalProgress, CancellationToken token);
        Task AnimateRoundBadgeAsync(int roundNumber);
        Task AnimateProgressBarUpdateAsync();
        /// <summary>
        /// The flag tells the animation whether this is the last milestone.
        /// </summary>
        Task AnimateMilestoneUpdateAsync(int milestoneId, bool isLastMilestone);
    }
}
