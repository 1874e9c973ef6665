/*
 * Top-level controller for the wheel bonus game. It reuses the shared pick-game flow but posts
 * brags as WHEELBONUS_WIN events and takes its music from the machine's wheel music. It drives
 * each round with a WheelBonusRoundController created through the shared factory.
 */
using System.Threading.Tasks;

using Core;

using BB.Features.Feed;
using BB.Features.Feed.Model;

using BB.Commands;

using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;

using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;

using BB.Slots.Features.PickGames.WheelBonus.Common.Views;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Controllers
{
    internal class WheelBonusGameController : PickGameController<IWheelBonusGameView>
    {

        public WheelBonusGameController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand) : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        protected override FeedpostEventType BragEventType => FeedpostEventType.WHEELBONUS_WIN;

        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
            => CreateRoundControllerInternalAsync<WheelBonusRoundController>(view);

        protected override ISlotSound GetPickGameMusic() => MachineSoundModel.GetWheelMusic();
    }
}
