/*
 * Declares a disposable reward animator that reports its animator type and plays on a given canvas
 * node. Playback can be cancelled by token.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Teams.CollectMilestones.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal interface ITeamsCollectMilestonesCollectRewardAnimator : IDisposable
    {
        TeamsCollectAnimatorType Type { get; }
        
        Task PlayAsync(ContainerNode canvas, System.Threading.CancellationToken token);
    }
}
