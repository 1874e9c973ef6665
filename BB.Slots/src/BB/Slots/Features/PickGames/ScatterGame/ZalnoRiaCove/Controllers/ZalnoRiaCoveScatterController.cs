/*
 * Plugs the ZalnoRiaCove scatter round into the shared pick game flow: the base controller drives
 * the game and, each time it needs a round controller for a round view, calls the override below,
 * which hands the view to the base's generic creation helper.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Feed;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Factories;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views;
using Core;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Controllers
{
    /// <summary>
    /// Scatter controller that differs from the base only by creating the round controller type
    /// below.
    /// </summary>
    internal class ZalnoRiaCoveScatterController : PickGameController<IZalnoRiaCoveScatterView>
    {
        /// <summary>
        /// Holds no state of its own; every dependency goes to the base constructor unchanged.
        /// </summary>
        public ZalnoRiaCoveScatterController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            // The type argument alone decides which round controller class the base helper
            // creates; the task and its round result come straight from that helper.
            return CreateRoundControllerInternalAsync<ZalnoRiaCoveScatterRoundController>(view);
        }
    }
}
