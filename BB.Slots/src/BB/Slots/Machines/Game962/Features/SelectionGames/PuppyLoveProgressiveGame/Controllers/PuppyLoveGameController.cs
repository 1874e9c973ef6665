/*
 * Runs the single-round pick mini game. It builds the game view, then has the round factory run
 * one prize-then-multiplier round inside the view's round container. When the round completes, it
 * shows a finish popup with the multiplier, prize pool and total win. The collect click on that
 * popup decides whether a jackpot feed post is shared before the completed result goes back. Any
 * round that does not complete yields a canceled result.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.SelectionGames.Controllers;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Services;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views;
using Core.Utils;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Controllers
{
    internal class PuppyLoveGameController : SelectionGameController<IPuppyLoveGameView, PuppyLoveGameModel>
    {
        /// <summary>
        /// Used only by CreateGameView to build the game view.
        /// </summary>
        private readonly ISlotViewsFactory _viewsFactory;

        public PuppyLoveGameController(SelectionGameParams parameters, ISlotViewsFactory viewsFactory, ISelectionRoundFactory roundFactory, IFeedpostSharingCommand sharingCommand,
            IMachineSoundModel machineSoundModel, ISelectionGameModelConverter<PuppyLoveGameModel> converter,
            AuthenticatedSession authenticatedSession) : base(parameters, roundFactory, sharingCommand, machineSoundModel, converter, authenticatedSession)
        {
            _viewsFactory = viewsFactory;
        }

        protected override IPuppyLoveGameView CreateGameView()
        {
            return _viewsFactory.CreateAndInitialize<IPuppyLoveGameView>(SlotPackages.IndexedMiniGame, "minigame.object", 1);
        }

        protected override async Task<PickGameResultBase> PlayAsync()
        {
            // The round view is created here over the game view's round container and imposed on
            // the round controller, so both controllers drive the same container. Index 0 is used
            // because this game has only this one round.
            var roundParams = new SelectionRoundParams<IPuppyLoveRoundView, PuppyLoveRoundModel>
            {
                Index = 0,
                RoundModel = GameModel.Round,
                IsRestore = Parameters.IsRestore,
                Module = Parameters.Module,
                ImposedRoundView = new PuppyLoveRoundView(GameView.RoundContainer)
            };

            GameView.ShowRound(Parameters.IsRestore);
            var roundResult = await RoundFactory.CreateAndRunAsync<PuppyLoveRoundController, IPuppyLoveRoundView, PuppyLoveRoundModel, EmptySelectionPickModel>(this,
                GameView.RoundContainer, roundParams);

            // A canceled round, or a result of any other type, falls through to
            // PickGameCanceledResult.
            if (roundResult.IsCompleted && roundResult.Result is SelectionRoundCompleteResult completeResult)
            {
                GameView.ShowFinishPopup(GameModel.Multiplier, GameModel.PrizePool.Label, GameModel.PrizePool.Amount, GameModel.TotalWin, CanShare(completeResult));
                // Waits for the collect button event, whose bool argument is the share choice. If
                // StopToken fires first, the result is not completed, so nothing is shared, but
                // the completed result below is still returned.
                var closePopupResult = await TaskUtils.OperationResultFromEvent<bool>(
                    a => GameView.CollectButtonClicked += a,
                    a => GameView.CollectButtonClicked -= a,
                    StopToken);
                if (closePopupResult.IsCompleted && closePopupResult.Result)
                {
                    // When there is no jackpot feed post model, the brag type passed is null.
                    await ShareAsync(Feedpost.Jackpot(Parameters.CityId, GameModel.TotalWin, completeResult.JackpotFeedPostModel?.Brag["type"]));
                }

                // Carries the server's last response and the total win from the game model, not
                // from the round.
                return new PickGameCompletedResult(this, completeResult.LastResponse, GameModel.TotalWin);
            }

            return new PickGameCanceledResult(this);
        }

        /// <summary>
        /// Sharing is reported as available only when the round's complete result carries a jackpot
        /// feed post model.
        /// </summary>
        protected override bool IsShareAvailable(SelectionRoundCompleteResult lastResult)
        {
            return lastResult.JackpotFeedPostModel != null;
        }
    }
}
