using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;

namespace BB.Features.Blast.Common.Minigame.ProgressPass
{
    /// <summary>
    /// A milestone of the Blast progress pass.
    /// </summary>
    internal interface IBlastProgressPassMilestoneView : IProgressPassMilestoneView
    {
    }
}
