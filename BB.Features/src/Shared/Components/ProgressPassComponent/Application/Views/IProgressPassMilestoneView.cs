/*
 * A content view for one milestone of the progress pass. It is filled from a milestone model and
 * then animated between states.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Views
{
    internal interface IProgressPassMilestoneView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }

        void Setup(ProgressPassMilestone milestoneModel);
        /// <summary>
        /// Both animations take the milestone again and return a task, so a caller can await the
        /// state change or cancel it through the token.
        /// </summary>
        Task AnimateToCompleteAsync(ProgressPassMilestone progressPassMilestone, CancellationToken token);
        Task AnimateToActiveAsync(ProgressPassMilestone progressPassMilestone, CancellationToken token);
    }
}
