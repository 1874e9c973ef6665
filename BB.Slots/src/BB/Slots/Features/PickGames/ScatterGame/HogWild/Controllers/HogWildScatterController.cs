/*
 * Plugs the HogWild scatter game into the shared pick-game controller. The constructor passes
 * every dependency straight to the base class. The only HogWild-specific behaviour is that each
 * round is built as a HogWildScatterRoundController through the base helper, which returns the
 * round's result wrapped in an OperationResult.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Feed;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Views;
using Core;

namespace BB.Slots.Features.PickGames.ScatterGame.HogWild.Controllers
{
    internal class HogWildScatterController : PickGameController<IHogWildScatterView>
    {
        public HogWildScatterController(
            PickGameParams parameters,
            ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing,
            ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        /// <summary>
        /// Round factory hook for this game: it picks the round controller type and leaves creating
        /// it and running it on the given view to CreateRoundControllerInternalAsync.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            return CreateRoundControllerInternalAsync<HogWildScatterRoundController>(view);
        }
    }
}
