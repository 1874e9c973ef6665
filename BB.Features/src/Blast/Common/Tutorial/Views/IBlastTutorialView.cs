/*
 * Save-up tutorial view for Blast. It exposes the skip button and a fade placeholder node, creates
 * a tooltip for a node id, and hides the skip button asynchronously.
 */
using System.Threading.Tasks;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Blast.Common.Tutorial.Views
{
    internal interface IBlastTutorialView : ISaveUpTutorialView
    {
        AbstractButtonNode SkipButtonNode { get; }
        ContainerNode FadePlaceholder { get; }
        ISaveUpTutorialTooltipComponent CreateTooltip(string nodeId);
        Task HideSkipButtonAsync();
    }
}
