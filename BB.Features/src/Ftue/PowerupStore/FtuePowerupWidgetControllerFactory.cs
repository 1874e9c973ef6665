/*
 * Decorates a powerup widget controller by creating a hint controller on the given canvas for
 * onboarding users, under a condition on two tutorial steps. Creation is asynchronous and tied to
 * the decorated controller's stop token. When it completes, the new controller is either disposed
 * or added as a child of the decorated controller. For any other user the task completes without
 * creating anything.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Infrastructure;
using BB.Features.TopPanel.Widgets.Decorations;
using BB.Features.Tutorial.Steps;
using Monosyne.Scene.V3;
using static BB.Features.Tutorial.Steps.TutorialStepId;

namespace BB.Features.Ftue.PowerupStore
{
    /// <summary>
    /// Attaches the hint controller only for onboarding users who have not finished both hint
    /// steps.
    /// </summary>
    class FtuePowerupWidgetControllerFactory : IPowerupWidgetDecorationControllerFactory
    {
        readonly ICreateControllerCommand _createControllerCommand;
        readonly IFtueInfoFacade _ftueInfoFacade;
        readonly ITutorialStepsRepository _tutorialStepsRepository;

        public FtuePowerupWidgetControllerFactory(
            ICreateControllerCommand createControllerCommand,
            IFtueInfoFacade ftueInfoFacade,
            ITutorialStepsRepository tutorialStepsRepository)
        {
            _createControllerCommand = createControllerCommand;
            _ftueInfoFacade = ftueInfoFacade;
            _tutorialStepsRepository = tutorialStepsRepository;
        }

        public async Task DecorateAsync(ControllerBase controller, ContainerNode canvas)
        {
            if (_ftueInfoFacade.IsFtueUser &&
                !_tutorialStepsRepository.AreStepsCompleted(FtuePowerupWidgetSun, FtuePowerupWidgetFinger))
            {
                // The parent's token is passed to creation, so stopping the parent also cancels
                // the pending creation.
                var token = controller.StopToken;

                // The hint controller is created on the same canvas that the decorated widget
                // uses.
                var resultController = await _createControllerCommand.CreateControllerAsync<FtuePowerupWidgetController>(null, canvas: canvas, cancellationToken: token);

                // The parent may stop during creation; the new controller is then disposed instead
                // of added, so it does not leak.
                if (resultController.IsCompleted)
                {
                    // When the creation did not complete, neither branch runs, so nothing is added
                    // or disposed.
                    if (token.IsCancellationRequested)
                    {
                        resultController.Result.Dispose();
                    }
                    else
                    {
                        // Once added, the hint controller is a child of the decorated widget
                        // controller.
                        controller.AddController(resultController.Result);
                    }
                }
            }
        }
    }
}
