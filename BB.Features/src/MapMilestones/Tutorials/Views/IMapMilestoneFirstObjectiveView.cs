/*
 * First objective tutorial view that raises a parameterless Clicked event.
 */
namespace BB.Features.MapMilestones.Tutorials.Views
{
    using BB.Assets;
    using System;

    public interface IMapMilestoneFirstObjectiveView : IContentView
    {
        event Action Clicked;
    }
}
