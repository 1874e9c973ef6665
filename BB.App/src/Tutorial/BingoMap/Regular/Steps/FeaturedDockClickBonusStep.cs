/*
 * Shows tooltip 13 with the bonus button of the featured canvas highlighted. The step id is None,
 * and the button is looked up fresh each time the step runs.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using Core;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class FeaturedDockClickBonusStep : AbstractHighlightedButtonStep
    {
        public FeaturedDockClickBonusStep() : base(TutorialStepId.None, MapTutorialUtils.GetBingoMapTooltipName, 13,
            new TooltipParams(13))
        {
        }

        protected override Task<IOperationResult> ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            // FindInCanvas can return null here; the highlight helper receives whatever the lookup
            // produced.
            var btn = context.SharedScene.Parent
                .FindInCanvas("featured_canvas", "button_bonus");
            return ShowTooltipWithHighlightedButtonAsync(context, btn);
        }
    }
}
