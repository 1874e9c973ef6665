/*
 * Completes a side mission in two steps: it first records the completed mission in the shared
 * data, then runs one of two presentations. A completion type that asks for a popup stops
 * auto-roll, covers the screen with a fade overlay and shows a rewards popup; otherwise a
 * fly-reward view is created and animated from the mission panel. Both paths pass the processed
 * reward ids to the rewards handler. Both also reuse the same side-mission component for the next
 * mission configuration, which changes its MissionId. Later handlers that look the component up by
 * id then find it under the next mission's id.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.Dice.Common.Actions.SideMission
{
    internal class CompleteSideMissionActionHandler : ICompleteSideMissionActionHandler
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly DiceEventAggregator _eventAggregator;
        private readonly Func<DiceShowingBehaviorFactory> _showingBehaviourFactoryFunc;
        private readonly IDicePathResolver _pathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        
        private readonly ISideMissionAnimator _sideMissionAnimator;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        
        private readonly IDiceMinigameViewsFactory _viewsFactory;
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly IDiceMinigameDataUpdater _dataUpdater;
        private readonly IRewardsHandler _rewardsHandler;

        public CompleteSideMissionActionHandler(DiceEventAggregator eventAggregator, Func<DiceShowingBehaviorFactory> showingBehaviourFactoryFunc, 
                                                IDicePathResolver pathResolver,
                                                ISideMissionAnimator sideMissionAnimator, ISetupRewardsComponentCommand setupRewardsComponentCommand, 
                                                IDiceMinigameViewsFactory viewsFactory, IDiceMinigameDataFacade dataFacade, 
                                                IDiceMinigameDataUpdater dataUpdater, IRewardsHandler rewardsHandler, 
                                                IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory)
        {
            _eventAggregator = eventAggregator;
            _showingBehaviourFactoryFunc = showingBehaviourFactoryFunc;
            _pathResolver = pathResolver;
            
            _sideMissionAnimator = sideMissionAnimator;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            
            _viewsFactory = viewsFactory;
            _dataFacade = dataFacade;
            _dataUpdater = dataUpdater;
            _rewardsHandler = rewardsHandler;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
        }

        public Task HandleAsync(CompleteSideMissionStepActionModel actionModel, IMinigameView minigameView,
                                ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The remove-then-add pair replaces any wrapper already stored under this id with one
            // built from the completion action. The stored data is updated before any view work
            // starts, so it holds even if the presentation below is cancelled.
            _dataUpdater.SideMissions.Remove(actionModel.Id);
            _dataUpdater.SideMissions.Add(actionModel.Id, SideMissionModelWrapper.FromCompleteEventAction(actionModel));

            // Only NotSpecified and FlyUp take the fly-up path; every other completion type shows
            // the popup. For example, a completion type of NotSpecified goes to AnimateFlyUpAsync.
            if (actionModel.CompletionType is not (SideMissionCompletionType.NotSpecified or SideMissionCompletionType.FlyUp))
                return ShowPopupAsync(actionModel, minigameView, controller, viewContext, token);

            return AnimateFlyUpAsync(actionModel, minigameView, controller, viewContext, token);
        }

        private async Task ShowPopupAsync(CompleteSideMissionStepActionModel actionModel, 
                                          IMinigameView minigameView,
                                          ControllerBase controller,
                                          IViewContext viewContext,
                                          CancellationToken token)
        {
            // Auto-roll is stopped only on the popup path, so the popup does not compete with
            // further rolls.
            _eventAggregator.AutoRollStopped.Raise();
            
            // LINQ First throws if no side-mission component currently carries this mission id.
            // This is why the id has to match before the component is reassigned below.
            var sideMissionView = minigameView.SideMissions.First(m => m.MissionId == actionModel.Id);
            // The overlay and the child context are disposed when this async method finishes,
            // which is only after the whole flow has been awaited.
            using var overlay = _overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay);
            
            using var childViewContext = viewContext.CreateChild();
            // The showing behaviour receives the reward skins to display and the same token, so it
            // stops together with the rest of the flow.
            var showingBehavior = _showingBehaviourFactoryFunc().WithRewards(actionModel.RewardSkins, token).Create();
            var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);

            // The popup is opened with NoOverlay because the fade overlay created above already
            // covers the screen.
            await new Flow(token, "Show event complete popup")
                .WithTask(() => _showPopupCommand.CreateAndShowPopupAsync<ISideMissionRewardsPopupView, Unit>(_pathResolver.ResolveSideMissionRewardsPopupViewPath(_dataFacade.ThemeName), childViewContext, token, null, showingBehavior, OverlaySettings.NoOverlay))
                .WithTask(() => HandleRewardsAsync(controller, childViewContext, rewardIds))
                .WithVoid(() => UpdateSideMissionViewAsync(sideMissionView, actionModel.NextSideMissionConfiguration, token))
                .Run();
        }
        
        /// <summary>
        /// Fly-up path. If creating the fly view is cancelled, the method returns with the data
        /// already updated but the component left unchanged.
        /// </summary>
        private async Task AnimateFlyUpAsync(CompleteSideMissionStepActionModel actionModel,
                                             IMinigameView minigameView,
                                             ControllerBase controller,
                                             IViewContext viewContext,
                                             CancellationToken token)
        {
            var sideMissionView = minigameView.SideMissions.First(m => m.MissionId == actionModel.Id);
            
            var createFlyRewardResult = await _viewsFactory.CreateSideMissionFlyRewardViewAsync(_dataFacade.ThemeName, token);
            if (createFlyRewardResult.IsCancelled)
                return;

            using var childViewContext = viewContext.CreateChild();
            // The fly view is disposed at the end of this method. The animator only adds it to and
            // removes it from the placeholder, so disposal is left to this using.
            using var rewardFlyView = createFlyRewardResult.Result;
            var rewardIds = actionModel.ProcessedRewards.SelectArray(r => r.Id);
            
            // Steps are registered in this order: fill the fly view, animate completion, repoint
            // the component at the next mission, show it again, then hand the rewards over. The
            // animation step takes the first reward skin and throws if there is none.
            await new Flow(token, "Collect side mission rewards")
                .WithTask(() => SetupRewardsAsync(actionModel, token, rewardFlyView))
                .WithTask(() => _sideMissionAnimator.AnimateCompleteAsync(minigameView, sideMissionView, rewardFlyView, actionModel.RewardSkins.First().Type, token))
                .WithTask(() => UpdateSideMissionViewAsync(sideMissionView, actionModel.NextSideMissionConfiguration, token))
                .WithTask(() => sideMissionView.ShowAsync())
                .WithTask(() => HandleRewardsAsync(controller, childViewContext, rewardIds))
                .Run();
        }

        /// <summary>
        /// Only the first reward skin is shown on the fly view. A credits reward becomes a
        /// formatted amount text and needs no async work. Any other type goes through the
        /// rewards-component setup as a one-element array.
        /// </summary>
        private Task SetupRewardsAsync(CompleteSideMissionStepActionModel actionModel, CancellationToken token, ISideMissionFlyRewardView rewardFlyView)
        {
            var r = actionModel.RewardSkins.First();
            if (r.Type == RewardType.Credits)
            {
                rewardFlyView.SetCreditsAmount(r.Amount.ToCommaSeparatedString());
                return Task.CompletedTask;
            }

            return _setupRewardsComponentCommand.ExecuteAsync(rewardFlyView.RewardComponents, new[] { r }, token);
        }

        /// <summary>
        /// Repurposes the completed mission's component for the next mission. It sets the new id
        /// and marks the component active, then starts progress at zero out of the new goal and
        /// fills its reward slots.
        /// </summary>
        private Task UpdateSideMissionViewAsync(ISideMissionComponent sideMissionView,
                                                SideMissionConfigurationModel sideMissionModel,
                                                CancellationToken token)
        {
            sideMissionView.MissionId = sideMissionModel.Id;
            sideMissionView.IsActive = true;
            sideMissionView.SetMissionHeader(sideMissionModel.TargetHeader);
            sideMissionView.SetMissionProgress(0, sideMissionModel.Goal, 0);
            return _setupRewardsComponentCommand.ExecuteAsync(sideMissionView.RewardsComponent, sideMissionModel.Rewards, token);
        }

        /// <summary>
        /// Both paths use the same save-up handler settings. Only the view context differs: in each
        /// case it is the child context created by the caller.
        /// </summary>
        private Task HandleRewardsAsync(ControllerBase controller, IViewContext viewContext, long[] rewardIds)
        {
            return _rewardsHandler.HandleAsync(controller, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, viewContext);
        }
    }
}
