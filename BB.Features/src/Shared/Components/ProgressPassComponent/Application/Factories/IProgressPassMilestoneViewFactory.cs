/*
 * Creates a progress pass milestone view synchronously, with no arguments, and returns the view
 * directly.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using Core;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Factories
{
    internal interface IProgressPassMilestoneViewFactory
    {
        IProgressPassMilestoneView CreateProgressPassMilestoneView();
    }
}
