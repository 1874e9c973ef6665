/*
 * Sets up the scatter pick-game controller for this game by handing every dependency unchanged to
 * the shared pick-game controller base. It adds two things to the base flow: the feed-post event
 * type used for a big-win brag, and the concrete round controller type that the base builds for
 * each round view.
 */
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Data;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views;
using Core;
using Core.Utils;
using System.Threading.Tasks;
using BB.Commands;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Controllers
{
    internal class LuckyLadyScatterController : PickGameController<ILuckyLadyScatterView>
    {
        public LuckyLadyScatterController(
            PickGameParams parameters,
            ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing,
            ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing,
                createControllerCommand)
        {
        }

        /// <summary>
        /// The base controller reads this value when it shares a big win to the feed.
        /// </summary>
        protected override FeedpostEventType BragEventType => FeedpostEventType.LL_BigWin;

        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            // The base helper builds the round controller from the type argument, so each round
            // this controller starts runs LuckyLadyScatterRoundController.
            return this.CreateRoundControllerInternalAsync<LuckyLadyScatterRoundController>(view);
        }
    }
}
