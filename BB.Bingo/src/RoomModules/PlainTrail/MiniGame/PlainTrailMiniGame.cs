/*
 * Runs the trail mini game across every affected tier, on top of the shared mini game base.
 * OnShowingAsync loads the content view for the first tier and fills the bingo counter, and
 * PlayGameAsync depends on that view already being in place. PlayGameAsync then walks the tiers in
 * order. For each tier it runs a child PlainTrailMiniGameController to animate it. When a tier is
 * completed and is not the last, it swaps in the next tier's content. The current content view and
 * the grand-reward tooltip flag are shared state: LoadLevelAsync sets both, and RunLevelAsync
 * hands them to the controller. After every await, IsGameDead is checked so that a stopped game
 * touches no more views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.Room.Common.Promo;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Views.Components;
using BB.Utils;
using Monosyne;

using Unit = Monosyne.Unit;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame
{
    internal class PlainTrailMiniGame : BingoMiniGameBase<IPlainTrailMiniGameSceneView, PlainTrailMiniGameModel>
    {
        private readonly PlainTrailConfig _config;
        private readonly IPlainTrailViewsFactory _plainTrailViewsFactory;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISetupRewardsComponentCommand _rewardsComponentCommand;
        private readonly IBffModuleInfoProvider _bffInfoProvider;
        
        /// <summary>
        /// Null until a content view loads successfully, and set back to null by RemoveLevel;
        /// IsMiniGameContentLoaded reads it.
        /// </summary>
        private IPlainTrailMiniGameContentView? _miniGameContentView;
        /// <summary>
        /// Set by SetupGrandRewardVisibility for each loaded level and copied into the controller's
        /// parameters. The controller keeps its own copy, so a tooltip it hides never updates this
        /// field.
        /// </summary>
        private bool _grandRewardTooltipFinishStateApplied;

        public PlainTrailMiniGame(PlainTrailMiniGameModel model, 
            IPlainTrailMiniGameSceneView view, 
            PlainTrailConfig config,
            ControllerBase controller,
            Func<IPromosManager> roundPromosManagerCreateFunc, 
            IMiniGamePromoViewFactory promoTimerViewFactory,
            IPlainTrailViewsFactory plainTrailViewsFactory,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            ICreateControllerCommand createControllerCommand,
            ISetupRewardsComponentCommand rewardsComponentCommand,
            IBffModuleInfoProvider bffInfoProvider)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller) 
        {
            _config = config;
            _plainTrailViewsFactory = plainTrailViewsFactory;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _createControllerCommand = createControllerCommand;
            _rewardsComponentCommand = rewardsComponentCommand;
            _bffInfoProvider = bffInfoProvider;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.PlainTrail;
        private bool IsMiniGameContentLoaded => _miniGameContentView != null;
        
        
        /// <summary>
        /// Loads only the first tier, because PlayGameAsync loads each later tier itself. First()
        /// throws InvalidOperationException if AffectedTiers is empty.
        /// </summary>
        public override async Task OnShowingAsync(CancellationToken token)
        {
            await base.OnShowingAsync(token);

            if (IsGameDead)
            {
                return;
            }

            await LoadLevelAsync(MiniGameModel.AffectedTiers.First());
            // Does nothing if the content view failed to load.
            SetupBingoCounter();
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            await base.PlayGameAsync(token);

            if (IsGameDead)
            {
                return;
            }
            
            // Waits on the view's frame pulse, and StopToken can cancel the wait; the game state
            // is checked again afterwards.
            await MonosyneTimer.WaitSafeAsync(_config.StartMiniGameDelayMs, MiniGameView.FramePulse, StopToken);

            if (IsGameDead)
            {
                return;
            }

            for (var i = 0; i < MiniGameModel.AffectedTiers.Count; i++)
            {
                // From the second tier on, the level is shown again before it runs, undoing the
                // HideLevelAsync that a completed previous tier triggered.
                if (i > 0)
                {
                    await MiniGameView.ShowLevelAsync();

                    if (IsGameDead)
                    {
                        return;
                    }
                }
                
                var levelModel = MiniGameModel.AffectedTiers[i];
                
                // If the factory did not complete a content view, this tier's animation is
                // skipped, but its completion handling below still runs.
                if (IsMiniGameContentLoaded)
                {
                    // The bingo catch animation plays only for the first tier (i == 0).
                    await RunLevelAsync(levelModel, showBingoCounterAnimation: i == 0);

                    if (IsGameDead)
                    {
                        return;
                    }
                }

                if (levelModel.IsCompleted)
                {
                    await MiniGameView.HideLevelAsync();
                    
                    if (IsGameDead)
                    {
                        return;
                    }
                    
                    // Only a non-final completed tier replaces the content, so the last tier's
                    // content stays in the scene view.
                    if (i < MiniGameModel.AffectedTiers.Count - 1)
                    {
                        // Removing the old content first keeps a single content view in the scene
                        // and clears the field before the new load sets it.
                        RemoveLevel();
                        
                        await LoadLevelAsync(MiniGameModel.AffectedTiers[i + 1]);

                        if (IsGameDead)
                        {
                            return;
                        }
                    }
                }
            }
            
            // Runs once, after every tier is handled, then holds for EndMiniGameDelayMs before
            // play ends.
            _bingoRoomCommunicationService.Send("SEND_MESSAGE");
            
            await MonosyneTimer.WaitSafeAsync(_config.EndMiniGameDelayMs, MiniGameView.FramePulse, StopToken);
        }
        
        /// <summary>
        /// Asks the views factory for this tier's content view. If the result is not completed,
        /// nothing changes, and _miniGameContentView keeps its earlier value, which is null after
        /// RemoveLevel. On success it adds the view to the scene, decides the tooltip state, and
        /// fills the grand rewards into the tooltip and finish widgets at the same time.
        /// </summary>
        private async Task LoadLevelAsync(PlainTrailMiniGameAffectedTierModel affectedTierModel)
        {
            var result =
                await _plainTrailViewsFactory.CreateMiniGameContentViewAsync(affectedTierModel, StopToken);
            
            if (result.IsCompleted)
            {
                _miniGameContentView = result.Result;
                MiniGameView.AddContent(_miniGameContentView);
                // Must run after the field is assigned, because it reads the new view's world
                // positions.
                SetupGrandRewardVisibility();

                await Task.WhenAll(
                    SetupGrandWidgetRewardsAsync(_miniGameContentView.GrandRewardsComponent.RewardsComponent,
                        affectedTierModel.TierModel.GrandRewards),
                    SetupGrandWidgetRewardsAsync(_miniGameContentView.FinishComponent.RewardsComponent,
                        affectedTierModel.TierModel.GrandRewards));

                if (IsGameDead)
                {
                    return;
                }
                
                // The win popup rewards are filled only for a tier whose final state is completed.
                if (affectedTierModel.IsCompleted)
                {
                    await SetupGrandWidgetRewardsAsync(MiniGameView.WinPopupRewardsComponent,
                        affectedTierModel.TierModel.GrandRewards);
                }
            }
        }

        private void RemoveLevel()
        {
            if (_miniGameContentView != null)
            {
                MiniGameView.RemoveContent(_miniGameContentView);
                _miniGameContentView = null;
            }
        }

        /// <summary>
        /// Builds the controller parameters from the current content view and tooltip flag. It
        /// awaits the controller's creation call inside a child view context, which is disposed
        /// when the method exits.
        /// </summary>
        private async Task RunLevelAsync(PlainTrailMiniGameAffectedTierModel affectedTierModel, bool showBingoCounterAnimation)
        {
            using var context = Controller.ViewContext.CreateChild();

            var parameters =
                new PlainTrailMiniGameController.Parameters(affectedTierModel, _miniGameContentView, _config,
                    _grandRewardTooltipFinishStateApplied, showBingoCounterAnimation);

            await _createControllerCommand.CreateAndAddControllerAsync<PlainTrailMiniGameController,
                PlainTrailMiniGameController.Parameters, Unit>(Controller, parameters, stopToken: StopToken, viewContext: context);
        }
        
        /// <summary>
        /// Compares the screen's right edge with the finish's left and right X positions, using
        /// FinishVisibilityPercentage. If the finish is already visible at load, the tooltip is
        /// never shown and the flag is true, so the controller leaves it alone. Otherwise the
        /// tooltip is shown and the flag is false, so the controller hides it once the finish
        /// scrolls into view.
        /// </summary>
        private void SetupGrandRewardVisibility()
        {
            var isFinishVisible = PlainTrailUtils.IsFinishVisible(
                _miniGameContentView.RightScreenSideWorldPosition.X,
                _miniGameContentView.FinishComponent.LeftWorldPosition.X,
                _miniGameContentView.FinishComponent.RightWorldPosition.X,
                _config.FinishVisibilityPercentage);

            if (isFinishVisible)
            {
                _grandRewardTooltipFinishStateApplied = true;
                return;
            }
            
            _miniGameContentView.GrandRewardsComponent.Show();
            _grandRewardTooltipFinishStateApplied = false;
        }
        
        /// <summary>
        /// Caps the rewards at GrandRewardWidgetLimit. With a limit of 3, five rewards become the
        /// first three, copied into an array, while two rewards are passed on unchanged.
        /// </summary>
        private Task SetupGrandWidgetRewardsAsync(IRewardsComponent targetComponent,
            IReadOnlyList<RewardModel> rewardModels)
        {
            var maxRewardsCount = _config.GrandRewardWidgetLimit;
            var suitableRewardModels = rewardModels.Count <= maxRewardsCount
                ? rewardModels
                : rewardModels.Take(maxRewardsCount).ToArray(maxRewardsCount);
            return _rewardsComponentCommand.ExecuteAsync(targetComponent, suitableRewardModels, StopToken);
        }

        /// <summary>
        /// Sets the counter's mode from the selected mode index, shows the collected bingos count
        /// and the won points, then shows the counter.
        /// </summary>
        private void SetupBingoCounter()
        {
            if (IsMiniGameContentLoaded)
            {
                var plainTrailMiniGameBingoCounterComponent = _miniGameContentView.BingoCounterComponent;
                
                plainTrailMiniGameBingoCounterComponent.SetMode(_bffInfoProvider.SelectedModeIndex);
                plainTrailMiniGameBingoCounterComponent.SetBingosCountValue(MiniGameModel.CollectedBingosCount);
                plainTrailMiniGameBingoCounterComponent.SetProgressValue(MiniGameModel.WonPoints);
                plainTrailMiniGameBingoCounterComponent.Show();
            }
        }
    }
}
