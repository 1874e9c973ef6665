/*
 * Game controller for the progressive scatter pick game. Its own code only sets the feed post type
 * for sharing a win and creates a ProgressiveScatterRoundController for each round view through
 * the base helper. Everything else, including the constructor dependencies it forwards, is handled
 * by PickGameController.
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
using Core;
using BB.Slots.Features.PickGames.ScatterGame.Progressive.Views;
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Progressive.Controllers
{
    internal class ProgressiveScatterController : PickGameController<IProgressiveScatterView>
    {
        public ProgressiveScatterController(
            PickGameParams parameters,
            ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing,
            ICreateControllerCommand createControllerCommand
        ) : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
            
        }

        /// <summary>
        /// Feed post type used when the player shares this win.
        /// </summary>
        protected override FeedpostEventType BragEventType => FeedpostEventType.WonProgressiveOfPenguinCocktail;

        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(
            IPickGameRoundView view
        )
        {
            // Every round uses the same round controller type, whatever the round view is.
            return CreateRoundControllerInternalAsync<ProgressiveScatterRoundController>(view);
        }
    }
}
