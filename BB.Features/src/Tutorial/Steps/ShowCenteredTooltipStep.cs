/*
 * Shows a tutorial tooltip as a popup without fade and completes when the popup task does. The
 * tooltip is loaded from a fixed builtin path rather than the context's resource bundle.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Views;
using Core;
using Monosyne;

namespace BB.Features.Tutorial.Steps
{
    public class ShowCenteredTooltipStep<TContext> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        private readonly int _tooltipIndex;
        private readonly Func<int, string> _objectNameFactory;

        public ShowCenteredTooltipStep(TutorialStepId id, int tooltipIndex, Func<int, string> tooltipNameFactory) :
            base(id)
        {
            _tooltipIndex = tooltipIndex;
            _objectNameFactory = tooltipNameFactory;
        }

        public override Task ExecuteAsync(TContext context)
        {
            // For example, a factory returning tip_1 gives builtin/hud/tutorial/tip_1.object.
            return context.ShowPopupAsync<TutorialTooltip, Unit>(false,
                "builtin/hud/tutorial/" + _objectNameFactory(_tooltipIndex) + ".object");
        }
    }
}
