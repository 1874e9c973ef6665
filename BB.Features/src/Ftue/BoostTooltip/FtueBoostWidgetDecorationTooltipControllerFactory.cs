/*
 * Lets a boosts widget gain a tutorial tooltip: it adds a FtueBoostWidgetTooltipController as a
 * child of the given controller, drawn on the given canvas, unless the expired daub alert tutorial
 * step has already been completed.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.TopPanel.Widgets.Decorations;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Ftue.BoostTooltip
{
    internal class FtueBoostWidgetDecorationTooltipControllerFactory : IBoostsWidgetDecorationControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITutorialFacade _tutorialFacade;

        public FtueBoostWidgetDecorationTooltipControllerFactory(
            ICreateControllerCommand createControllerCommand,
            ITutorialFacade tutorialFacade)
        {
            _createControllerCommand = createControllerCommand;
            _tutorialFacade = tutorialFacade;
        }

        public Task DecorateAsync(
            ControllerBase controller,
            ContainerNode canvas)
        {
            // Once the step is completed, nothing is created and an already-completed task is
            // returned, so the widget is decorated without a tooltip.
            if (_tutorialFacade.IsStepCompleted(TutorialStepId.FtueExpiredDaubAlertTooltip))
            {
                return Task.CompletedTask;
            }

            // Passes null for the other optional arguments and CancellationToken.None, so this
            // creation call cannot be cancelled by the caller.
            return _createControllerCommand.CreateAndAddControllerAsync<FtueBoostWidgetTooltipController, Unit>(
                controller,
                null,
                null,
                null,
                canvas,
                (IContainer) null,
                CancellationToken.None);
        }
    }
}
