/*
 * Supplies the memory variant of the scatter pick game. It passes every dependency unchanged to
 * the generic pick game controller base and only chooses which round controller type that base
 * builds for a round view.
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
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views;
using Core;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Controllers
{
    internal class MemoryScatterController : PickGameController<IMemoryScatterView>
    {
        public MemoryScatterController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
            // ctor
        }

        /// <summary>
        /// Each round view handed in here gets a MemoryScatterRoundController, built through the
        /// base class's generic helper, whose task yields the round's result or a failed operation
        /// result.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            return CreateRoundControllerInternalAsync<MemoryScatterRoundController>(view);
        }
    }
}
