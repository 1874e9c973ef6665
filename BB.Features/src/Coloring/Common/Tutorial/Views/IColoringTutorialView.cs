/*
 * Extends the save-up tutorial view with a container node for the fade and a factory that builds a
 * tooltip component for a node given by its string id.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Tutorial.Views
{
    public interface IColoringTutorialView : ISaveUpTutorialView
    {
        ContainerNode FadePlaceholder { get; }

        ISaveUpTutorialTooltipComponent CreateTooltipComponent(string nodeId);
    }
}
