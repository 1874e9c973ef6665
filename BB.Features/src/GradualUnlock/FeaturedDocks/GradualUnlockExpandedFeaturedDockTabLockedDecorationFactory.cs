/*
 * Supplies the locked-tab decoration for the expanded featured dock. It creates a
 * GradualUnlockFeaturedDocksBonusTabLockedController on the given canvas only for the Bingo city,
 * and only while the BonusRooms gradual-unlock model exists and is Locked. In every other case it
 * returns a new OperationResult without creating any controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockExpandedFeaturedDockTabLockedDecorationFactory : IExpandedFeaturedDockDecorationFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGradualUnlockRepository _gradualUnlockRepository;

        public GradualUnlockExpandedFeaturedDockTabLockedDecorationFactory(
            ICreateControllerCommand createControllerCommand, 
            IGradualUnlockRepository gradualUnlockRepository)
        {
            _createControllerCommand = createControllerCommand;
            _gradualUnlockRepository = gradualUnlockRepository;
        }

        /// <summary>
        /// The three guards run in order: a city other than Bingo, a missing BonusRooms model, then
        /// any state other than Locked (for example Unlocking or Unlocked). Each returns an empty
        /// result before any controller work begins.
        /// </summary>
        public async Task<IOperationResult<ControllerBase>> CreateControllerAsync(
            CityType cityType, ContainerNode canvas, CancellationToken token)
        {
            if (cityType != CityType.Bingo)
            {
                return new OperationResult<ControllerBase>();
            }
            if (!_gradualUnlockRepository.TryGet(GradualUnlockFeature.BonusRooms, out var model))
            {
                return new OperationResult<ControllerBase>();
            }

            if (model.State != GradualUnlockState.Locked)
            {
                return new OperationResult<ControllerBase>();
            }

            // The creation result is passed through AsInterfaceAsync so it can be returned as an
            // IOperationResult of ControllerBase; the token flows into controller creation.
            var resultOperation = await _createControllerCommand
                                        .CreateControllerAsync<GradualUnlockFeaturedDocksBonusTabLockedController>(
                                            canvas: canvas,
                                            token: token);

            return await resultOperation.AsInterfaceAsync();
        }
    }
}
