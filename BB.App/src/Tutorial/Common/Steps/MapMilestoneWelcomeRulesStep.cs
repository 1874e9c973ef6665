/*
 * Runs the welcome and rule book step by creating a MapMilestoneWelcomeRulesController under the
 * tutorial's controller and awaiting its result.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.MapMilestones.Controllers;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt.Utils;
using Monosyne;

namespace BB.App.Tutorial.Common.Steps
{
    internal class MapMilestoneWelcomeRulesStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public MapMilestoneWelcomeRulesStep(
            ICreateControllerCommand createControllerCommand)
            : base(TutorialStepId.WelcomeAndRuleBook)
        {
            _createControllerCommand = createControllerCommand;
        }

        public override async Task ExecuteAsync(IMapTutorialStepsContext context)
        {
            // When the result reports IsCompleted, a one-second pause follows, timed on the shared
            // scene's frame pulse and cancellable through the controller's stop token. Otherwise
            // the step ends immediately.
            if ((await _createControllerCommand.CreateAndAddControllerAsync<MapMilestoneWelcomeRulesController, Unit>(
                    context.Controller))
                    .IsCompleted)
            {
                await GameTimer.Wait(TimeSpan.FromSeconds(1),
                context.SharedScene.GetFramePulse(), context.Controller.StopToken);
            }
        }
    }
}
