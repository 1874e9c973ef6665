/*
 * Tutorial view that can also create a tooltip component for a node named by a string id.
 */
namespace BB.Features.HiddenObjects.Tutorial.Views
{
    using BB.Features.SaveUpGame.Tutorial;
    using BB.Features.SaveUpGame.Tutorial.Steps.Common;

    internal interface IHiddenObjectsTutorialView : ISaveUpTutorialView
    {
        ISaveUpTutorialTooltipComponent CreateTooltipComponent(string nodeId);
    }
}
