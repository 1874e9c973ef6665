/*
 * Turns the trail's models into ready views. Each method loads a resource through the create
 * command at a path from the path resolver, then fills it from the model. The milestone methods
 * load one child view per milestone in sequence and check the token after every await. Any stop
 * goes through Cancel, which disposes the partly built child and then the parent. Single reward
 * views come from the reward view factory, and whole reward sets go through the setup-rewards
 * command. The Config fallback keeps the reward caps and scroll values defined when the info
 * provider has none.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.Bingo.RoomModules.PlainTrail.PreRoundMode.Views;
using BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views;
using BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.PlainTrail.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.PlainTrail.Common
{
    /// <summary>
    /// Loads the trail's views by the path resolver's paths. The tier views get their milestone
    /// views (placed by each milestone's progress value), their rewards and the tier's current
    /// progress; the mode views are set to the mode they were loaded for. A cancelled load disposes
    /// what it holds and returns an empty result.
    /// </summary>
    internal class PlainTrailViewsFactory : IPlainTrailViewsFactory
    {
        private readonly IPlainTrailPathResolver _pathResolver;
        private readonly IPlainTrailInfoProvider _infoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public PlainTrailViewsFactory(
            IPlainTrailPathResolver pathResolver,
            IPlainTrailInfoProvider infoProvider,
            ICreateResourceCommand createResourceCommand,
            IRewardViewFactory rewardViewFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _pathResolver = pathResolver;
            _infoProvider = infoProvider;
            _createResourceCommand = createResourceCommand;
            _rewardViewFactory = rewardViewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// Read on every use, so a config the info provider gets later is picked up. Until then
        /// PlainTrailConfig.Default supplies the caps and scroll settings.
        /// </summary>
        private PlainTrailConfig Config => _infoProvider.Config ?? PlainTrailConfig.Default;

        /// <summary>
        /// A plain load with no setup: the result is handed back just as the create command returns
        /// it.
        /// </summary>
        public Task<OperationResult<IPlainTrailMiniGameSceneView>> CreateMiniGameSceneViewAsync(CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<IPlainTrailMiniGameSceneView>(_pathResolver.ResolveMiniGameSceneViewPath(), token);

        /// <summary>
        /// Every milestone gets a marker on the progress bar (the last one in its finish state);
        /// every milestone but the last gets a view on the trail with its rewards, since the finish
        /// shows the grand rewards.
        /// </summary>
        public async Task<OperationResult<IPlainTrailMiniGameContentView>> CreateMiniGameContentViewAsync(
            PlainTrailMiniGameAffectedTierModel affectedTierModel, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPlainTrailMiniGameContentView>(
                _pathResolver.ResolveMiniGameContentViewPath(), token);
            // A cancelled parent load is returned as it came, since nothing else has been built
            // yet.
            if (result.IsCancelled)
            {
                return result;
            }

            var contentView = result.Result;
            // Milestones are walked in the model's order and each load is awaited in turn, so a
            // cancel stops at the first milestone not yet built.
            var tierModel = affectedTierModel.TierModel;
            foreach (var milestone in tierModel.Milestones)
            {
                var markerResult = await _createResourceCommand.ExecuteAsync<IPlainTrailMiniGameProgressBarMilestoneView>(
                    _pathResolver.ResolveMiniGameProgressBarMilestoneViewPath(), token);
                // The token is checked as well, because a load can complete just as the token is
                // cancelled. In that case DisposeIfCompleted frees the loaded marker before the
                // parent is disposed.
                if (markerResult.IsCancelled || token.IsCancellationRequested)
                {
                    return Cancel<IPlainTrailMiniGameContentView>(contentView, markerResult.DisposeIfCompleted);
                }

                var marker = markerResult.Result;
                // The marker is added before the last-milestone check, so the finish marker also
                // sits on the bar at its progress value.
                contentView.ProgressBarComponent.AddMilestoneView(milestone.Number, milestone.ProgressValue, marker);
                if (milestone.IsLast)
                {
                    marker.SetFinishState();
                    continue;
                }

                var milestoneResult = await _createResourceCommand.ExecuteAsync<IPlainTrailMiniGameMilestoneView>(
                    _pathResolver.ResolveMiniGameMilestoneViewPath(), token);
                if (milestoneResult.IsCancelled || token.IsCancellationRequested)
                {
                    return Cancel<IPlainTrailMiniGameContentView>(contentView, milestoneResult.DisposeIfCompleted);
                }

                var milestoneView = milestoneResult.Result;
                contentView.TierComponent.AddMilestoneView(milestone.Number, milestone.ProgressValue, milestoneView);
                // Only non-last milestones reach this point, so a completed last milestone keeps
                // its finish state rather than the complete state.
                if (milestone.IsCompleted)
                {
                    marker.SetCompleteState();
                    milestoneView.SetStateComplete();
                }

                // Caps the rewards shown per milestone. With five main rewards and a
                // MiniGameMilestoneRewardsMaxCount of 3, only the first three are loaded, into
                // slots 0, 1 and 2, and the other two are never shown.
                var mainRewards = milestone.MainRewards.Take(Config.MiniGameMilestoneRewardsMaxCount).ToArray();
                for (var i = 0; i < mainRewards.Length; i++)
                {
                    var rewardResult = await _rewardViewFactory.CreateAsync(mainRewards[i], token);
                    if (rewardResult.IsCancelled || token.IsCancellationRequested)
                    {
                        return Cancel<IPlainTrailMiniGameContentView>(contentView, rewardResult.DisposeIfCompleted);
                    }

                    // The index i picks the reward's slot on the milestone view, matching the
                    // reward's position in the capped list.
                    milestoneView.SetMainReward(rewardResult.Result, i);
                }

                // The helper disposes its own reward view when it stops, so only the content view
                // is left for Cancel.
                if (!await TrySetAdditionalRewardAsync(milestoneView, milestone, token))
                {
                    return Cancel<IPlainTrailMiniGameContentView>(contentView, null);
                }
            }

            // The current progress is applied to the content, the character and the bar only after
            // every milestone has been added, so it is set against the full set of milestones.
            contentView.SetContentProgress(tierModel.CurrentProgressValue);
            contentView.CharacterComponent.SetProgress(tierModel.CurrentProgressValue);
            contentView.ProgressBarComponent.SetProgress(tierModel.CurrentProgressValue);
            return result;
        }

        public async Task<OperationResult<IPlainTrailPreRoundWidgetView>> CreatePreRoundWidgetViewAsync(
            PlainTrailPreRoundModel preRoundModel, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPlainTrailPreRoundWidgetView>(
                _pathResolver.ResolvePreRoundWidgetViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var widgetView = result.Result;
            var tierModel = preRoundModel.TierModel;
            // Every milestone, the last one included, gets an indicator view here.
            foreach (var milestone in tierModel.Milestones)
            {
                var milestoneResult = await _createResourceCommand.ExecuteAsync<IPlainTrailPreRoundWidgetMilestoneView>(
                    _pathResolver.ResolvePreRoundWidgetMilestoneViewPath(), token);
                if (milestoneResult.IsCancelled || token.IsCancellationRequested)
                {
                    return Cancel<IPlainTrailPreRoundWidgetView>(widgetView, milestoneResult.DisposeIfCompleted);
                }

                var milestoneView = milestoneResult.Result;
                // The finish state wins over the complete state: the last milestone gets the
                // finish look even when it is completed, and other milestones get the complete
                // look only when they are completed.
                if (milestone.IsLast)
                {
                    milestoneView.SetFinishState();
                }
                else if (milestone.IsCompleted)
                {
                    milestoneView.SetCompleteState();
                }

                widgetView.MilestonesIndicatorComponent.AddMilestoneView(milestone.Number, milestone.ProgressValue, milestoneView);
            }

            widgetView.MilestonesIndicatorComponent.SetProgress(tierModel.CurrentProgressValue);
            // At most GrandRewardWidgetLimit grand rewards go to the widget. The command returns
            // no result, so cancellation is read from the token afterwards.
            await _setupRewardsComponentCommand.ExecuteAsync(widgetView.GrandRewardComponent.RewardsComponent,
                tierModel.GrandRewards.Take(Config.GrandRewardWidgetLimit).ToArray(), token);
            if (token.IsCancellationRequested)
            {
                return Cancel<IPlainTrailPreRoundWidgetView>(widgetView, null);
            }

            return result;
        }

        public async Task<OperationResult<IPlainTrailPreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(
            PlainTrailPreRoundModel preRoundModel, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPlainTrailPreRoundMaximizedWidgetView>(
                _pathResolver.ResolvePreRoundMaximizedWidgetViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var widgetView = result.Result;
            var tierModel = preRoundModel.TierModel;
            // The scroll is set up before any milestone is added, from the config's damping and
            // resistance values.
            widgetView.SetupScrollBehaviour(Config.BcsMaximizedFinishScrollDamping, Config.BcsMaximizedFinishScrollResistance);
            // The last milestone gets no view here; the grand rewards go to the
            // FinishRewardsComponent below instead.
            foreach (var milestone in tierModel.Milestones.Where(m => !m.IsLast))
            {
                var milestoneResult = await _createResourceCommand.ExecuteAsync<IPlainTrailPreRoundMaximizedMilestoneView>(
                    _pathResolver.ResolvePreRoundMaximizedWidgetMilestoneViewPath(), token);
                if (milestoneResult.IsCancelled || token.IsCancellationRequested)
                {
                    return Cancel<IPlainTrailPreRoundMaximizedWidgetView>(widgetView, milestoneResult.DisposeIfCompleted);
                }

                var milestoneView = milestoneResult.Result;
                // Placed by progress value alone: unlike the other widgets, no milestone number is
                // passed.
                widgetView.AddMilestoneView(milestone.ProgressValue, milestoneView);
                if (milestone.IsCompleted)
                {
                    milestoneView.SetStateComplete();
                }

                if (!await TrySetAdditionalRewardAsync(milestoneView, milestone, token))
                {
                    return Cancel<IPlainTrailPreRoundMaximizedWidgetView>(widgetView, null);
                }
            }

            widgetView.SetProgress(tierModel.CurrentProgressValue);
            // Both rewards components get the full grand reward list with no cap and are filled at
            // the same time. The method waits for both before it checks the token.
            await Task.WhenAll(
                _setupRewardsComponentCommand.ExecuteAsync(widgetView.RewardsComponent, tierModel.GrandRewards, token),
                _setupRewardsComponentCommand.ExecuteAsync(widgetView.FinishRewardsComponent, tierModel.GrandRewards, token));
            if (token.IsCancellationRequested)
            {
                return Cancel<IPlainTrailPreRoundMaximizedWidgetView>(widgetView, null);
            }

            return result;
        }

        public async Task<OperationResult<IPlainTrailRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(int modeIndex, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPlainTrailRoundFeatureBarView>(
                _pathResolver.ResolveRoundFeatureBarViewPath(), token);
            // The mode is set only on a completed load; a cancelled result goes back unchanged.
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
            }

            return result;
        }

        /// <summary>
        /// These loaders pick a separate resource per mode through the path, instead of setting a
        /// mode on the loaded view.
        /// </summary>
        public Task<OperationResult<IPlainTrailBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<IPlainTrailBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(modeIndex), token);

        public Task<OperationResult<IPlainTrailRoundFlyItemView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex, CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<IPlainTrailRoundFlyItemView>(_pathResolver.ResolveBingoAnimationFlyItemViewPath(modeIndex), token);

        /// <summary>
        /// The mode selection view needs no mode index and no setup.
        /// </summary>
        public Task<OperationResult<IPlainTrailModeSelectionView>> CreateModeSelectionViewAsync(CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<IPlainTrailModeSelectionView>(_pathResolver.ResolveBffModeSelectionViewPath(), token);

        public async Task<OperationResult<IPlainTrailSummaryMilestonesRewardsView>> CreateSummaryMilestonesRewardsViewAsync(int modeIndex, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPlainTrailSummaryMilestonesRewardsView>(
                _pathResolver.ResolveSummaryMilestonesRewardsViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
            }

            return result;
        }

        public async Task<OperationResult<IPlainTrailSummaryGrandMilestoneRewardsView>> CreateSummaryGrandMilestoneRewardsViewAsync(int modeIndex, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPlainTrailSummaryGrandMilestoneRewardsView>(
                _pathResolver.ResolveSummaryGrandMilestoneRewardsViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
            }

            return result;
        }

        /// <summary>
        /// False when the load was cancelled; a milestone without an additional reward is left as
        /// it is.
        /// </summary>
        private async Task<bool> TrySetAdditionalRewardAsync(IPlainTrailMilestoneWithAdditionalReward milestoneView,
            PlainTrailMilestoneModel milestone, CancellationToken token)
        {
            if (!milestone.WithAdditionalReward)
            {
                return true;
            }

            // On a stop, a reward view that did load is disposed here, which is why callers pass
            // no part to Cancel.
            var rewardResult = await _rewardViewFactory.CreateAsync(milestone.AdditionalReward, token);
            if (rewardResult.IsCancelled || token.IsCancellationRequested)
            {
                rewardResult.DisposeIfCompleted();
                return false;
            }

            milestoneView.SetAdditionalReward(rewardResult.Result);
            return true;
        }

        /// <summary>
        /// Runs the part's disposal first, then the parent's, and returns a default-constructed
        /// result. disposePart is null when nothing is held outside the parent.
        /// </summary>
        private static OperationResult<TView> Cancel<TView>(TView view, System.Action disposePart) where TView : IContentView
        {
            disposePart?.Invoke();
            view.Dispose();
            return new OperationResult<TView>();
        }
    }
}
