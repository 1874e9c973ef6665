/*
 * Runs the Oz scatter pick game through the shared pick-game controller. Every dependency is
 * passed straight to the base class. The game reports itself under the free-spin-game-completed
 * feed event type, and each round is driven by an OzScatterRoundController built with the base
 * helper.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Oz.Views;
using Core;

namespace BB.Slots.Features.PickGames.MiniGame.Oz.Controllers
{
    internal class OzScatterController : PickGameController<IOzScatterView>
    {
        public OzScatterController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand)
           : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        /// <summary>
        /// Feed post event type that the base controller reads for brag sharing when the game
        /// completes.
        /// </summary>
        protected override FeedpostEventType BragEventType => FeedpostEventType.FreeSpinGameCompleted;

        /// <summary>
        /// Called by the base controller once per round view. The generic helper creates the Oz
        /// round controller and returns its round result.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            return CreateRoundControllerInternalAsync<OzScatterRoundController>(view);
        }
    }
}
