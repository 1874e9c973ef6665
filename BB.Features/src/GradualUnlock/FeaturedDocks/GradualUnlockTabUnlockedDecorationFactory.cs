/*
 * Decides whether the expanded featured dock gets the tab-unlocked tooltip controller, and creates
 * it when it does. The controller is created only for Bingo cities, and only while at least one of
 * the bonus or seasonal tooltips can still be shown. Otherwise a result with no controller is
 * returned.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockTabUnlockedDecorationFactory : IExpandedFeaturedDockDecorationFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly IGradualUnlockRepository _gradualUnlockRepository;

        public GradualUnlockTabUnlockedDecorationFactory(ICreateControllerCommand createControllerCommand,
            ITutorialFacade tutorialFacade,
            IGradualUnlockRepository gradualUnlockRepository)
        {
            _createControllerCommand = createControllerCommand;
            _tutorialFacade = tutorialFacade;
            _gradualUnlockRepository = gradualUnlockRepository;
        }

        public async Task<IOperationResult<ControllerBase>> CreateControllerAsync(CityType cityType,
            ContainerNode canvas,
            CancellationToken token)
        {
            // && binds tighter than ||, so this reads: not Bingo, or neither tooltip available.
            // For example, a completed bonus step together with a still-locked seasonal feature
            // makes both checks false. The result is then empty even in a Bingo city.
            if (cityType != CityType.Bingo ||
                //Hide decoration if both tooltips shown
                !IsTooltipAvailable(TutorialStepId.BonusTabUnlockedTooltip, GradualUnlockFeature.BonusRooms) &&
                !IsTooltipAvailable(TutorialStepId.SeasonalTabUnlockedTooltip, GradualUnlockFeature.SeasonalRooms))
            {
                return new OperationResult<ControllerBase>();
            }

            return await _createControllerCommand
                .CreateControllerAsync<GradualUnlockFeaturedDocksTabUnlockedController>(canvas: canvas, token: token);
        }

        private bool IsTooltipAvailable(TutorialStepId stepId, GradualUnlockFeature feature)
        {
            // Mirrors the controller's own availability check. If the two diverge, the controller
            // could be created with nothing to show, or skipped when a tooltip is due.
            return !_tutorialFacade.IsStepCompleted(stepId) &&
                   _gradualUnlockRepository.TryGet(feature, out var model) &&
                   model.State != GradualUnlockState.Locked;
        }
    }
}
