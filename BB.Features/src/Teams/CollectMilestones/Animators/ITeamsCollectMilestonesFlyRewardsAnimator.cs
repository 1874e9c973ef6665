/*
 * Declares a disposable animator whose one own member is a task to await its finish.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal interface ITeamsCollectMilestonesFlyRewardsAnimator : IDisposable
    {
        Task WaitWhenFinishedAsync();
    }
}
