using System.Threading.Tasks;
using LORNEREX.Commands;
using LORNEREX.Features.Feed;
using LORNEREX.Slots.Common.Data;
using LORNEREX.Slots.Common.Sounds;
using LORNEREX.Slots.Common.Views;
using LORNEREX.Slots.Features.PickGames.Common.Controllers;
using LORNEREX.Slots.Features.PickGames.Common.Controllers.Results;
using LORNEREX.Slots.Features.PickGames.Common.Views;
using LORNEREX.Slots.Features.PickGames.ScatterGame.Memory.Views;
using Core;

namespace LORNEREX.Slots.Features.PickGames.ScatterGame.Memory.Controllers
{
    /// <summary>
    /// Pick game controller for the memory scatter game; it differs from the base only in the round
    /// controller it creates.
    /// </summary>
    internal class MemoryScatterController : PickGameController<IMemoryScatterView>
    {
        public MemoryScatterController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
            // ctor
        }

        /// <summary>
        /// Each round is run by a MemoryScatterRoundController, which holds the memory matching
        /// rules.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            return CreateRoundControllerInternalAsync<MemoryScatterRoundController>(view);
        }
    }
}
