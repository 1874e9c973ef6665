/*
 * A table component typed on ProgressPassTableModel. It builds milestone views from that model,
 * centres its content with an auto-open flag, checks the final milestone view and animates
 * milestone status changes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.UI.ViewModels;
using BB.Features.Infra;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI
{
    internal interface IProgressPassComponent : ITableComponent<ProgressPassTableModel>
    {
        IFinalMilestoneView FinalMilestoneView { get; }
        void CreateMilestones(ProgressPassTableModel progressPassTableModel);
        void Center(bool isAutoOpen);
        void CheckFinalMilestoneState();
        /// <summary>
        /// Animates the status changes of the given milestones as an awaitable task that honours
        /// the cancellation token.
        /// </summary>
        Task AnimateStatusChangeAsync(ProgressPassMilestone[] milestones, CancellationToken token);
    }
}
