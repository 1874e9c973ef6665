/*
 * Creates the horse race's views from resource paths given by the path resolver and fills them
 * from the race models. Composite views load through one
 * TransactionsFacade.CreateAllOrDisposeAsync call and are used only when its result isn't
 * cancelled; otherwise an empty result comes back. Milestone, midget milestone and puddle sets are
 * loaded in model order and attached to the tier component by index. Each is placed at its share
 * of the tier's size, and both horses are measured against the same maximum. Views that still
 * await setup after loading are disposed if the token is cancelled in the meantime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.HorseRace.Bff;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views;
using BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using BB.Features.Common.Extension;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    /// <summary>
    /// Loads the horse race's views from the paths its resolver gives and fills them from the
    /// models: the race tier with its milestones, midget milestones and puddles placed by their
    /// share of the track and both horses at their progress, the pre-round widget with its tiers'
    /// rewards, and the round feature bar and summary views.
    /// </summary>
    internal class HorseRaceViewsFactory : IHorseRaceViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IHorseRacePathResolver _pathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public HorseRaceViewsFactory(ICreateResourceCommand createResourceCommand,
            IHorseRacePathResolver pathResolver,
            IRewardViewFactory rewardViewFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public Task<OperationResult<IHorseRaceRoundFeatureBarView>> CreateRoundProgressBarViewAsync(CancellationToken token) =>
            CreateAsync<IHorseRaceRoundFeatureBarView>(_pathResolver.ResolveRoundFeatureBarViewPath(), token);

        public Task<OperationResult<IHorseRaceBingoAnimationView>> CreateBingoAnimationViewAsync(int mode, CancellationToken token) =>
            CreateAsync<IHorseRaceBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(mode), token);

        public Task<OperationResult<IModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int mode, CancellationToken token) =>
            CreateAsync<IModFlyAnimView>(_pathResolver.ResolveBingoAnimationFlyItemViewPath(mode), token);

        public Task<OperationResult<IHorseRaceMiniGameView>> CreateMinigameViewAsync(CancellationToken token) =>
            CreateAsync<IHorseRaceMiniGameView>(_pathResolver.ResolveMiniGameViewPath(), token);

        public async Task<OperationResult<IHorseRaceMinigameUnlockPopupView>> CreateMinigameUnlockPopupViewAsync(
            HorseRaceTierProgressModel tierProgressModel, CancellationToken token)
        {
            var tier = tierProgressModel.TierModel;
            // Each tier number has its own popup view path.
            var result = await CreateAsync<IHorseRaceMinigameUnlockPopupView>(_pathResolver.ResolveMiniGameUnlockPopupViewPath(tier.Number), token);
            // A cancelled load result is passed straight back to the caller.
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            // Hours, minutes and seconds each take two digits, so 1 h 5 min 3 s reads "01:05:03".
            view.SetTimerText(tierProgressModel.TimeLeft.ToString(@"hh\:mm\:ss"));
            // A missing credits reward shows as an empty amount. Missing additional rewards set up
            // an empty rewards component.
            view.SetMainRewardAmount(tier.FirstPlaceCreditsReward?.Amount.ToString() ?? string.Empty);
            await _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, tier.FirstPlaceAdditionalRewards ?? new RewardModel[0], token);
            // The rewards setup is awaited after the view exists. A cancellation during that setup
            // disposes the view here instead of returning it.
            return DisposeIfCancelled(view, token);
        }

        public async Task<OperationResult<IHorseRaceTierView>> CreateMinigameTierViewAsync(HorseRaceTierModel raceTierModel,
            int userBalancedProgress, TimeSpan timeLeft, CancellationToken token)
        {
            var tier = raceTierModel.Number;
            // The tier view and its three view sets are requested in one call. Only a result that
            // isn't cancelled is used, and that result carries all four.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IHorseRaceTierView>(_pathResolver.ResolveMiniGameTierViewPath(tier), token),
                () => CreateMilestonesAsync(tier, raceTierModel.Milestones, userBalancedProgress, token),
                () => CreateMidgetMilestonesAsync(tier, raceTierModel.Milestones, userBalancedProgress, token),
                () => CreatePuddlesAsync(tier, raceTierModel.Milestones, token),
                token);
            if (result.IsCancelled)
            {
                // Returns an empty result in place of a view.
                return new OperationResult<IHorseRaceTierView>();
            }

            // Each set comes back in the order of its models, which is why the view at index i
            // below belongs to Milestones[i].
            var (view, milestones, midgetMilestones, puddles) = result.Result;
            var max = MaxBalancedProgress(raceTierModel);
            // The user's progress is given, while the bot's is derived from the time left; both
            // are drawn against the same maximum.
            var botProgress = raceTierModel.CalculateBotBalancedProgress(timeLeft);

            for (var i = 0; i < raceTierModel.Milestones.Count; i++)
            {
                var milestone = raceTierModel.Milestones[i];
                // PositionPercent divides as float. A milestone at Position 30 on a tier of Size
                // 120 therefore sits at 0.25 of the track instead of 0, on both the full and the
                // midget tier.
                var position = PositionPercent(raceTierModel, milestone);
                view.TierComponent.AddMilestoneView(milestone.Number, position, milestones.Views[i]);
                view.TierMidgetComponent.AddMilestoneView(milestone.Number, position, midgetMilestones.Views[i]);
                // A milestone counts as won once the user's balanced progress reaches it, equality
                // included. This is the same rule CreateMilestonesAsync uses for the view's
                // complete state.
                if (milestone.BalancedPosition <= userBalancedProgress)
                {
                    view.TierComponent.SetMilestoneWinState(milestone.Number);
                    view.TierMidgetComponent.SetMilestoneWinState(milestone.Number);
                }
            }

            // Filtered the same way as in CreatePuddlesAsync, so the i-th puddle view belongs to
            // the i-th milestone that has a puddle.
            var puddleMilestones = raceTierModel.Milestones.Where(m => m.Puddle > 0).ToList();
            for (var i = 0; i < puddleMilestones.Count; i++)
            {
                view.TierComponent.AddPuddleView(puddles.Views[i], PositionPercent(raceTierModel, puddleMilestones[i]));
            }

            view.UserParticipantComponent.InitProgress(userBalancedProgress, max);
            view.BotParticipantComponent.InitProgress(botProgress, max);
            view.TierMidgetComponent.InitUserProgress(userBalancedProgress, max);
            view.TierMidgetComponent.InitBotProgress(botProgress, max);

            return new OperationResult<IHorseRaceTierView>(view);
        }

        public Task<OperationResult<ViewsSet<IHorseRaceMilestoneView>>> CreateMilestonesAsync(int tier,
            IReadOnlyList<HorseRaceMilestoneModel> models, int userBalancedProgress, CancellationToken token)
        {
            // Every milestone of the tier loads the same tier-specific view; only its type and
            // complete state differ. A milestone at 50 is complete when user progress is 50.
            return CreateSetAsync(models, m => CreateAsync<IHorseRaceMilestoneView>(_pathResolver.ResolveMiniGameMilestoneViewPath(tier), token),
                (m, view) =>
                {
                    view.SetType(m.Type);
                    if (m.BalancedPosition <= userBalancedProgress)
                    {
                        view.SetStateComplete();
                    }
                }, token);
        }

        public Task<OperationResult<ViewsSet<IHorseRaceMidgetMilestoneView>>> CreateMidgetMilestonesAsync(int tier,
            IReadOnlyList<HorseRaceMilestoneModel> models, int userBalancedProgress, CancellationToken token)
        {
            // The same rule as for full milestones, applied to the smaller view used by the midget
            // component.
            return CreateSetAsync(models, m => CreateAsync<IHorseRaceMidgetMilestoneView>(_pathResolver.ResolveMiniGameMidgetMilestoneViewPath(tier), token),
                (m, view) =>
                {
                    view.SetType(m.Type);
                    if (m.BalancedPosition <= userBalancedProgress)
                    {
                        view.SetStateComplete();
                    }
                }, token);
        }

        /// <summary>
        /// One puddle for each milestone that has one, in milestone order.
        /// </summary>
        public Task<OperationResult<ViewsSet<IHorseRacePuddleView>>> CreatePuddlesAsync(int tier,
            IReadOnlyList<HorseRaceMilestoneModel> milestoneModels, CancellationToken token)
        {
            // The puddle value selects the view's path, and the views need no further setup.
            return CreateSetAsync(milestoneModels.Where(m => m.Puddle > 0).ToList(),
                m => CreateAsync<IHorseRacePuddleView>(_pathResolver.ResolveMiniGamePuddleViewPath(m.Puddle), token),
                (m, view) => { }, token);
        }

        public async Task<OperationResult<IHorseRaceSummaryMovesView>> CreateSummaryMovesViewAsync(int mode, int moves, CancellationToken token)
        {
            var result = await CreateAsync<IHorseRaceSummaryMovesView>(_pathResolver.ResolveSummaryMovesViewPath(), token);
            // Mode and moves are set only when the load completed; otherwise the result goes back
            // unchanged.
            if (result.IsCompleted)
            {
                result.Result.SetMode(mode);
                result.Result.SetMoves(moves);
            }

            return result;
        }

        public Task<OperationResult<IHorseRaceSummaryMilestonesView>> CreateSummaryMilestonesViewAsync(int tierNumber, CancellationToken token) =>
            CreateAsync<IHorseRaceSummaryMilestonesView>(_pathResolver.ResolveSummaryMilestonesViewPath(tierNumber), token);

        public Task<OperationResult<IHorseRaceSummaryMilestonesContainerView>> CreateSummaryMilestonesContainerViewAsync(CancellationToken token) =>
            CreateAsync<IHorseRaceSummaryMilestonesContainerView>(_pathResolver.ResolveSummaryMilestonesContainerViewPath(), token);

        public async Task<OperationResult<IHorseRaceSummaryRewardBoxView>> CreateSummaryRewardBoxViewAsync(RewardModel reward, CancellationToken token)
        {
            // The box view and the reward's own view are requested together and used only if the
            // combined result isn't cancelled.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IHorseRaceSummaryRewardBoxView>(_pathResolver.ResolveSummaryRewardBoxViewPath(), token),
                () => _rewardViewFactory.CreateAsync(reward, token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IHorseRaceSummaryRewardBoxView>();
            }

            var (view, rewardView) = result.Result;
            // The box receives the reward's view and the reward's amount as text.
            view.SetReward(rewardView, reward.Amount.ToString());
            return new OperationResult<IHorseRaceSummaryRewardBoxView>(view);
        }

        public async Task<OperationResult<IHorseRacePreRoundWidgetView>> CreatePreRoundWidgetViewAsync(HorseRaceGameModel gameModel,
            HorseRaceConfig config, CancellationToken token)
        {
            // The widget and its maximized tier view are requested together. The tier view is
            // itself a composite, built by CreatePreRoundTierViewAsync.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IHorseRacePreRoundWidgetView>(_pathResolver.ResolvePreRoundWidgetViewPath(), token),
                () => CreatePreRoundTierViewAsync(gameModel, token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IHorseRacePreRoundWidgetView>();
            }

            var (view, tierView) = result.Result;
            var progress = gameModel.ProgressCurrent;
            // TiersCurrent is looked up by the user's current tier number. The same tier supplies
            // the maximum and the bot's progress.
            var tier = gameModel.TiersCurrent[progress.Tier];
            var max = MaxBalancedProgress(tier);

            view.SetMaximizedContent(tierView);
            view.MilestoneProgressComponent.InitUserProgress(progress.BalancedProgress, max);
            view.MilestoneProgressComponent.InitBotProgress(tier.CalculateBotBalancedProgress(progress.TimeEnd.TimeLeft()), max);
            // These are the milestones on each side of the user's progress. When one is missing,
            // that side of the progress component is left untouched.
            var previousMilestone = tier.GetPreviousMilestone(progress.BalancedProgress);
            if (previousMilestone != null)
            {
                view.MilestoneProgressComponent.SetLeftMilestone(previousMilestone.Type);
            }

            var nextMilestone = tier.GetMilestone(progress.BalancedProgress);
            if (nextMilestone != null)
            {
                view.MilestoneProgressComponent.SetRightMilestone(nextMilestone.Type);
            }

            // Each tier's reward slot: passed tiers completed, the current one active, the rest locked.
            foreach (var tierModel in gameModel.TiersCurrent.Values)
            {
                var rewardComponent = view.GetTierRewardComponent(tierModel.Number);
                // With current tier 2, tier 1 is completed, tier 2 is active and tier 3 is locked.
                if (tierModel.Number < progress.Tier)
                {
                    rewardComponent.SetStateCompleted();
                }
                else if (tierModel.Number == progress.Tier)
                {
                    rewardComponent.SetStateActive();
                }
                else
                {
                    rewardComponent.SetStateLocked();
                }

                rewardComponent.SetCreditsRewardValue(tierModel.FirstPlaceCreditsReward?.Amount.ToString() ?? string.Empty);
                // Only the first TierMaxRewardsAmount additional rewards are shown, so 5 rewards
                // with a limit of 3 show the first 3. Tiers are set up one after another, each
                // awaited in turn.
                await _setupRewardsComponentCommand.ExecuteAsync(rewardComponent.RewardsComponent,
                    (tierModel.FirstPlaceAdditionalRewards ?? new RewardModel[0]).Take(config.TierMaxRewardsAmount).ToList(), token);
            }

            // A cancellation during any tier's rewards setup disposes the widget instead of
            // returning it.
            return DisposeIfCancelled(view, token);
        }

        public async Task<OperationResult<IHorseRacePreRoundTierView>> CreatePreRoundTierViewAsync(HorseRaceGameModel gameModel, CancellationToken token)
        {
            var progress = gameModel.ProgressCurrent;
            var tier = gameModel.TiersCurrent[progress.Tier];
            // The same pieces as the minigame tier view, but without midget milestones.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IHorseRacePreRoundTierView>(_pathResolver.ResolvePreRoundWidgetMaximizedContentViewPath(tier.Number), token),
                () => CreateMilestonesAsync(tier.Number, tier.Milestones, progress.BalancedProgress, token),
                () => CreatePuddlesAsync(tier.Number, tier.Milestones, token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IHorseRacePreRoundTierView>();
            }

            var (view, milestones, puddles) = result.Result;
            for (var i = 0; i < tier.Milestones.Count; i++)
            {
                var milestone = tier.Milestones[i];
                view.TierComponent.AddMilestoneView(milestone.Number, PositionPercent(tier, milestone), milestones.Views[i]);
                if (milestone.BalancedPosition <= progress.BalancedProgress)
                {
                    view.TierComponent.SetMilestoneWinState(milestone.Number);
                }
            }

            var puddleMilestones = tier.Milestones.Where(m => m.Puddle > 0).ToList();
            for (var i = 0; i < puddleMilestones.Count; i++)
            {
                view.TierComponent.AddPuddleView(puddles.Views[i], PositionPercent(tier, puddleMilestones[i]));
            }

            var max = MaxBalancedProgress(tier);
            view.UserParticipantComponent.InitProgress(progress.BalancedProgress, max);
            // Time left is read from the progress' end time when the view is built, so the bot's
            // position matches the moment of creation.
            view.BotParticipantComponent.InitProgress(tier.CalculateBotBalancedProgress(progress.TimeEnd.TimeLeft()), max);
            return new OperationResult<IHorseRacePreRoundTierView>(view);
        }

        public async Task<OperationResult<IHorseRacePreRoundUserParticipantMaskFlyItemView>> CreatePreRoundUserParticipantMaskFlyItemViewAsync(int mode,
            CancellationToken token)
        {
            var result = await CreateAsync<IHorseRacePreRoundUserParticipantMaskFlyItemView>(_pathResolver.ResolvePreRoundUserParticipantMaskViewPath(), token);
            // The mode is set only if the view loaded.
            if (result.IsCompleted)
            {
                result.Result.SetMode(mode);
            }

            return result;
        }

        public Task<OperationResult<IHorseRaceBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(CancellationToken token) =>
            CreateAsync<IHorseRaceBffOverCardSelectionView>(_pathResolver.ResolveBffOverCardSelectionViewPath(), token);

        public Task<OperationResult<IHorseRacePreRoundTierRewardsTooltipView>> CreatePreRoundTierRewardsTooltipViewAsync(
            IReadOnlyList<RewardModel> rewardModels, CancellationToken token) =>
            CreateAsync<IHorseRacePreRoundTierRewardsTooltipView>(_pathResolver.ResolvePreRoundTierRewardsTooltipViewPath(), token);

        public Task<OperationResult<ViewsSet<IHorseRaceTierTooltipRewardView>>> CreatePreRoundTierTooltipRewardsAsync(
            IReadOnlyList<RewardModel> rewardModels, CancellationToken token)
        {
            // One tooltip reward is created per model, each pairing a tooltip view with the
            // reward's own view.
            return CreateSetAsync(rewardModels, r => CreateTooltipRewardAsync(r, token), (r, view) => { }, token);
        }

        private async Task<OperationResult<IHorseRaceTierTooltipRewardView>> CreateTooltipRewardAsync(RewardModel reward, CancellationToken token)
        {
            // Both views are requested together, and they are used only if the combined result
            // isn't cancelled.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IHorseRaceTierTooltipRewardView>(_pathResolver.ResolvePreRoundTierTooltipRewardViewPath(), token),
                () => _rewardViewFactory.CreateAsync(reward, token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IHorseRaceTierTooltipRewardView>();
            }

            var (view, rewardView) = result.Result;
            view.SetReward(rewardView);
            return new OperationResult<IHorseRaceTierTooltipRewardView>(view);
        }

        /// <summary>
        /// A milestone's place on the track as a share of the tier's length.
        /// </summary>
        private static float PositionPercent(HorseRaceTierModel tier, HorseRaceMilestoneModel milestone) =>
            tier.Size == 0 ? 0 : (float)milestone.Position / tier.Size;

        /// <summary>
        /// Progress is balanced, so the track ends at the finish milestone's balanced position.
        /// </summary>
        private static int MaxBalancedProgress(HorseRaceTierModel tier) =>
            tier.FinishMilestone?.BalancedPosition ?? tier.Size;

        private async Task<OperationResult<ViewsSet<TView>>> CreateSetAsync<TModel, TView>(IReadOnlyList<TModel> models,
            Func<TModel, Task<OperationResult<TView>>> create, Action<TModel, TView> setup, CancellationToken token)
            where TView : IContentView
        {
            // Builds one creation delegate per model and passes them all in a single call.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token,
                models.Select(m => (Func<Task<OperationResult<TView>>>)(() => create(m))).ToArray());
            if (result.IsCancelled)
            {
                return new OperationResult<ViewsSet<TView>>();
            }

            // Results line up with models by index, so each setup call pairs a view with the model
            // it was created from.
            for (var i = 0; i < models.Count; i++)
            {
                setup(models[i], result.Result[i]);
            }

            return new OperationResult<ViewsSet<TView>>(new ViewsSet<TView>(result.Result));
        }

        /// <summary>
        /// Every view here is fetched with the default download settings.
        /// </summary>
        private Task<OperationResult<TView>> CreateAsync<TView>(string path, CancellationToken token) where TView : IContentView =>
            _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token);

        private static OperationResult<TView> DisposeIfCancelled<TView>(TView view, CancellationToken token) where TView : IContentView
        {
            // A view that loaded but was cancelled during later setup is disposed here. An empty
            // result is returned, so the caller never receives that view.
            if (token.IsCancellationRequested)
            {
                view.Dispose();
                return new OperationResult<TView>();
            }

            return new OperationResult<TView>(view);
        }
    }
}
