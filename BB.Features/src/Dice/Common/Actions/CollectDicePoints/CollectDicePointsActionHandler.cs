/*
 * Plays out a collect-points step. It hides the dice, adds the collected points and rolls to the
 * local data, then creates two views under one transaction. Next it runs the collect animation on
 * the minigame view's frame pulse and finally claims the points and rolls rewards. Cancellation is
 * checked after each awaited stage. A cancelled run stops before claiming rewards, but points and
 * rolls already added stay added.
 */
using System;
using System.Linq;
using System.Threading;
using BB.Assets;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.Dice.Common.Actions.CollectDicePoints
{
    internal class CollectDicePointsActionHandler : ICollectDicePointsActionHandler
    {
        private readonly DiceEventAggregator _eventAggregator;
        private readonly IDiceMinigameDataUpdater _dataUpdater;
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly IDiceMinigameViewsFactory _diceMinigameViewsFactory;
        private readonly ICollectDicePointsAnimator _dicePointsAnimator;
        private readonly IRewardsManager _rewardsManager;

        public CollectDicePointsActionHandler(DiceEventAggregator eventAggregator,
            IDiceMinigameDataUpdater dataUpdater,
            IDiceMinigameDataFacade dataFacade, IDiceMinigameViewsFactory diceMinigameViewsFactory,
            ICollectDicePointsAnimator dicePointsAnimator,
            IRewardsManager rewardsManager)
        {
            _eventAggregator = eventAggregator;
            _dataUpdater = dataUpdater;
            _dataFacade = dataFacade;
            _diceMinigameViewsFactory = diceMinigameViewsFactory;
            _dicePointsAnimator = dicePointsAnimator;
            _rewardsManager = rewardsManager;
        }

        public async System.Threading.Tasks.Task HandleAsync(CollectPointsStepActionModel actionModel, IMinigameView minigameView, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The dice are hidden before any data changes, so a step abandoned during the hide
            // leaves the data untouched.
            await this._eventAggregator.HideDiceRequested.Fire();

            if (token.IsCancellationRequested)
            {
                return;
            }

            this._dataUpdater.AddPoints(actionModel.CollectedPoints);
            this._dataUpdater.AddRolls(actionModel.CollectedRolls);

            // Both view factories run under one transaction with the same token. A cancelled
            // result ends the handler with no animation and no rewards claimed.
            var transactionResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => this._diceMinigameViewsFactory.CreateDicePointAnimationViewAsync(this._dataFacade.ThemeName, token),
                () => this._diceMinigameViewsFactory.CreateDicePointsBigIconViewAsync(this._dataFacade.ThemeName, token), token);

            if (transactionResult.IsCancelled)
            {
                return;
            }

            var (rewardEffectView, contentView) = transactionResult.Result;

            // The big icon view becomes the reward content, with the collected points count as its
            // text description.
            rewardEffectView.SetRewardWithDescription(contentView, actionModel.CollectedPoints.ToCommaSeparatedString());

            // The animator gets the effect view, the minigame view, the data facade, the whole
            // action model and the highlight flag. The resulting action is driven by the minigame
            // view's FramePulse, with the token passed along.
            await ActionUtils.StartActionAsync(this._dicePointsAnimator.GetCollectDicePointsAction(rewardEffectView,
                    minigameView,
                    this._dataFacade,
                    actionModel,
                    this._dataFacade.IsDicePointsHighlightEnabled),
                minigameView.FramePulse,
                token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            this.ClaimRewards(actionModel.CollectedPointsRewards);
            this.ClaimRewards(actionModel.CollectedRollsRewards);
        }

        private void ClaimRewards(System.Collections.Generic.IReadOnlyList<RewardModel> rewards)
        {
            // Only the ids of the model rewards are used. The objects claimed are whatever the
            // rewards manager lists for those ids.
            var rewardsToClaim = this._rewardsManager.List(rewards.SelectArray(r => r.Id)).ToList();
            this._rewardsManager.ClaimRewards(rewardsToClaim);
        }
    }
}
