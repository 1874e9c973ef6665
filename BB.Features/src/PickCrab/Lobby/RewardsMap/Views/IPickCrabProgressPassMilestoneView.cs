using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;

namespace BB.Features.PickCrab.Lobby.RewardsMap.Views
{
    /// <summary>
    /// Milestone of the pick crab rewards map.
    /// </summary>
    internal interface IPickCrabProgressPassMilestoneView : IProgressPassMilestoneView
    {
    }
}
