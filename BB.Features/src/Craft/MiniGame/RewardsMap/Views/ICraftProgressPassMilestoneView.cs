using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;

namespace BB.Features.Craft.MiniGame.RewardsMap.Views
{
    /// <summary>
    /// A milestone of the Craft rewards map.
    /// </summary>
    internal interface ICraftProgressPassMilestoneView : IProgressPassMilestoneView
    {
    }
}
