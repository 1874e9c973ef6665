/*
 * Builds the Lightning round mini-game, but only when the info provider reports it active. It
 * creates the main view and the jackpot widget view in one call and stops if that call is
 * cancelled. It then sets up the widget with the jackpots for the selected mode and passes models,
 * views, config and controller to an injected constructor function. The same mode-filtered jackpot
 * list drives both the widget setup and the reward amounts, so both describe the same set of
 * jackpots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Controllers;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.Lightning.MiniGame
{
    internal class LightningMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly ILightningInfoProvider _lightningInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ILightningViewsFactory _viewsFactory;

        /// <summary>
        /// Injected constructor for the mini-game, taking in order the model, the main view, the
        /// config, the reward amounts, the mode's jackpots and the controller.
        /// </summary>
        private readonly Func<LightningMiniGameModel, ILightningMiniGameView, LightningConfig,
                IReadOnlyList<LightningRewardJackpotAmountModel>, IReadOnlyList<LightningJackpotModel>,
                ControllerBase, LightningMiniGame>
            _createMiniGameFunc;

        public LightningMiniGameFactory(ILightningInfoProvider lightningInfoProvider,
            ILightningViewsFactory viewsFactory, Func<LightningMiniGameModel, ILightningMiniGameView,
                    LightningConfig, IReadOnlyList<LightningRewardJackpotAmountModel>,
                    IReadOnlyList<LightningJackpotModel>, ControllerBase, LightningMiniGame>
                createMiniGameFunc, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _lightningInfoProvider = lightningInfoProvider;
            _viewsFactory = viewsFactory;
            _createMiniGameFunc = createMiniGameFunc;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller,
            CancellationToken token)
        {
            var isMinigameActive = _lightningInfoProvider.IsMinigameActive;
            // When inactive, a result built without a mini-game is returned and no views are
            // created.
            if (!isMinigameActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // Both views are requested through one call, and its cancellation flag is checked
            // before either view is used.
            var viewsResult =
                await TransactionsFacade
                    .CreateAllOrDisposeAsync<ILightningMiniGameView, ILightningMiniGameJackpotWidgetView>(
                        () => _viewsFactory.CreateMiniGameViewAsync(token),
                        () => _viewsFactory.CreateMiniGameJackpotWidgetViewAsync(token), token);
            if (viewsResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var view = viewsResult.Result.Item1;
            var jackpotWidgetView = viewsResult.Result.Item2;

            // Jackpots are picked by the id of the currently selected mode, so changing modes
            // changes both the widget contents and the reward list below.
            var jackpotsByMode = _lightningInfoProvider.RoundModel.GetJackpotsByModeId(_bffModuleInfoProvider.SelectedMode.ModeId);
            AdjustMiniGameJackpotWidgetView(jackpotWidgetView, jackpotsByMode);
            // The widget is fully configured before it is attached to the main view.
            view.SetJackpotWidgetView(jackpotWidgetView);

            var rewardAmounts = CreateRewardTypeAmounts(jackpotsByMode);
            var miniGame = _createMiniGameFunc(_lightningInfoProvider.MiniGameModel, view,
                _lightningInfoProvider.Config, rewardAmounts, jackpotsByMode, controller);
            return new OperationResult<IBingoMiniGame>(miniGame);
        }

        private void AdjustMiniGameJackpotWidgetView(ILightningMiniGameJackpotWidgetView view,
            IReadOnlyList<LightningJackpotModel> jackpots)
        {
            // One progress indicator per initial rewards batch, so three batches give three
            // indicators.
            view.FillProgressBarIndicators(_lightningInfoProvider.MiniGameModel.InitialRewardsBatches.Count);
            // True if any jackpot amount has a positive double promo amount, checked across all
            // amounts rather than only the selected mode's jackpots.
            var hasDoubleRewards = _lightningInfoProvider.JackpotAmounts.Any(a => a.DoublePromoAmount > 0);
            view.ActivateJackpots(jackpots, _lightningInfoProvider.JackpotAmounts, hasDoubleRewards);
        }

        private IReadOnlyList<LightningRewardJackpotAmountModel>
            CreateRewardTypeAmounts(IReadOnlyList<LightningJackpotModel> jackpots)
        {
            var rewardAmounts = new List<LightningRewardJackpotAmountModel>();
            foreach (var jackpot in jackpots)
            {
                // First throws InvalidOperationException when no amount entry matches the jackpot
                // type; with several matches, the earliest is used.
                var rewardAmount = _lightningInfoProvider.JackpotAmounts.First(a => a.JackpotType == jackpot.Type);
                // Each jackpot type maps to the reward type of the same name, keeping list order;
                // a type outside these four cases adds nothing. For example, Mini and Grand
                // jackpots give two entries in that order.
                switch (jackpot.Type)
                {
                    case LightningJackpotType.Mini:
                        rewardAmounts.Add(new LightningRewardJackpotAmountModel(LightningRewardType.Mini,
                            rewardAmount.Amount, rewardAmount.DoublePromoAmount));
                        break;
                    case LightningJackpotType.Minor:
                        rewardAmounts.Add(new LightningRewardJackpotAmountModel(LightningRewardType.Minor,
                            rewardAmount.Amount, rewardAmount.DoublePromoAmount));
                        break;
                    case LightningJackpotType.Major:
                        rewardAmounts.Add(new LightningRewardJackpotAmountModel(LightningRewardType.Major,
                            rewardAmount.Amount, rewardAmount.DoublePromoAmount));
                        break;
                    case LightningJackpotType.Grand:
                        rewardAmounts.Add(new LightningRewardJackpotAmountModel(LightningRewardType.Grand,
                            rewardAmount.Amount, rewardAmount.DoublePromoAmount));
                        break;
                }
            }

            return rewardAmounts;
        }
    }
}
