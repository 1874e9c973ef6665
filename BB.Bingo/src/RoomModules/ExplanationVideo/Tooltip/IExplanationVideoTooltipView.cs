/*
 * Tooltip view that exposes its tooltip component and a tooltip node.
 */
using BB.Assets;
using BB.Assets.Validation;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ExplanationVideo.Tooltip
{
    public interface IExplanationVideoTooltipView : IContentView
    {
        [ContentUsage(IsScriptable = true)]
        ITooltipComponent TooltipComponent { get; }

        AbstractNode TooltipNode { get; }
    }
}
