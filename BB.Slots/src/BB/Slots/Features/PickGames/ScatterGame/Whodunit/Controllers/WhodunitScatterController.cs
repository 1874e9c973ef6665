/*
 * Runs the Whodunit scatter game. Like Shogun, it shuffles button icons before each round is
 * toggled and creates a WhodunitScatterRoundController for each round. Sharing is overridden so
 * that the post carries the total coin win and the winning item index from every completed
 * Whodunit round.
 */
using System;
using System.Linq;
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

using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers.Results;

using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers
{
    internal class WhodunitScatterController : PickGameController<IWhodunitScatterView>
    {
        public WhodunitScatterController(PickGameParams parameters,
            ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing,
            ICreateControllerCommand createControllerCommand)

            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        protected override Task ToggleRoundAsync(IPickGameRoundView round)
        {
            View.CustomizeButtons(round.Model.Index);
            return base.ToggleRoundAsync(round);
        }

        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view) =>
            CreateRoundControllerInternalAsync<WhodunitScatterRoundController>(view);

        protected override Task ShareAsync(int cityId, PickGameRoundCompletedResult result)
        {
            // Only results of the Whodunit type contribute, in the order they sit in Results;
            // results of other types are skipped.
            var winningItemsIndices = Results.OfType<WhodunitRoundCompletedResult>().Select(r => r.ItemIndex);

            var state = result.State;
            // Coins are the total Coins win of the state in the result passed in, not a sum over
            // the collected results.
            var coins = state.GetTotalWin(PickGameRewardType.Coins);

            // The indices are joined with no separator, so rounds that won items 2, 0 and 3 give
            // the content "203".
            var content = string.Concat(winningItemsIndices);
            var feedpost = Feedpost.Scatter(cityId, coins, content);
            return FeedpostSharing.ExecuteAsync(this, feedpost);
        }
    }
}
