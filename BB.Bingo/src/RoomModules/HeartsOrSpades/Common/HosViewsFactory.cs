/*
 * Builds the HeartsOrSpades views, combining downloaded scene resources with reward icons and
 * texts. Ladder and big win rack views are constructed directly on a container node, then filled
 * with reward views created on a background thread and with description texts from
 * IRewardDescriptionTextCreator. The pre-round badge and round progress bar are loaded from paths
 * supplied by IHosPathResolver. Each async step checks cancellation: a view that finished building
 * after the token fired is disposed and an empty OperationResult is returned, which the ladder
 * helpers report as false so CreateLadderAsync stops.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using BB.Assets;
using Monosyne.Scene.V3;
using Size = Monosyne.Size;
using Monosyne.Layouts.Segments;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using Core;
using BB.Features.Rewards.Views.RewardsTable;
using Core.Threading;
using BB.UnitOfWork;
using BB.Utils;
using Core.Utils;

using BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge;
using BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar;
using BB.Features.Resources;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    /// <summary>
    /// Creates HeartsOrSpades views: the ladder, the big win rack, the pre-round badge, the round progress bar and reward tables.
    /// </summary>
    internal class HosViewsFactory : IHosViewsFactory
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IHosPathResolver _pathResolver;
        private readonly IRewardsTableViewFactory _rewardsTableViewFactory;
        private readonly IThreadEnvironment _threadEnvironment;

        public HosViewsFactory([NotNull]IRewardViewFactory rewardViewFactory,
                               [NotNull]IRewardDescriptionTextCreator rewardDescriptionTextCreator,
                               [NotNull]ICreateResourceCommand createResourceCommand,
                               [NotNull]IHosPathResolver pathResolver,
                               [NotNull]IRewardsTableViewFactory rewardsTableViewFactory,
                               IThreadEnvironment threadEnvironment)
        {
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _rewardsTableViewFactory = rewardsTableViewFactory;
            _threadEnvironment = threadEnvironment;
        }

        public async Task<OperationResult<IHosLadder>> CreateLadderAsync(ContainerNode containerNode, LadderParameters parameters, CancellationToken cancellationToken)
        {
            var ladderLevelParameters = new HosLadderLevel.Parameters
            {
                RewardTextAlignment = parameters.RewardsTextAlignment
            };

            // The level view count equals the number of level models, which is what lets
            // SetupLadderLevelsAsync index ladder.LevelsViews with the model index.
            var ladderParameters = new HosLadder.Parameters(parameters.LevelsModels.Count, ladderLevelParameters);

            var ladder = new HosLadder(containerNode, ladderParameters);
            if (!await SetupLadderLevelsAsync(ladder, parameters.LevelsModels, parameters.ShowOldRewards, cancellationToken))
            {
                return new OperationResult<IHosLadder>();
            }

            // Promo banners are filled only after all level icons are in place, and only for
            // ladders that support them.
            if (ladder.ArePromoBannersSupported)
            {
                if (!await SetupLadderBannersAsync(ladder, parameters.LevelsModels, cancellationToken))
                {
                    return new OperationResult<IHosLadder>();
                }
            }

            return new OperationResult<IHosLadder>(ladder);
        }

        public async Task<OperationResult<IBigWinRack>> CreateBigWinRewardRackAsync(ContainerNode containerNode, BigWinRackParameters parameters, CancellationToken cancellationToken)
        {
            // Text is set before the icon loads because the icon placement below depends on
            // whether that text is empty.
            var view = new BigWinRack(containerNode, new BigWinRack.Parameters(parameters.RewardsTextAlignment));

            var rewardText = GetRewardText(parameters.Reward);
            view.SetRewardText(rewardText);

            var result = await LoadRewardViewAsync(parameters.Reward, cancellationToken);
            if (result.IsCancelled)
            {
                return new OperationResult<IBigWinRack>();
            }

            var rewardView = result.Result;

            // No description text means the icon is centred on its own; otherwise it sits beside
            // the label.
            if (string.IsNullOrEmpty(rewardText))
            {
                view.SetCenteredRewardIcon(rewardView);
            }
            else
            {
                view.SetLabeledRewardIcon(rewardView);
            }

            return new OperationResult<IBigWinRack>(view);
        }

        public Task<OperationResult<IHosPreRoundBadgeView>> CreatePreRoundBadgeAsync(CancellationToken token)
        {
            var path = _pathResolver.GetPreRoundBadgePath();

            // This and the progress bar are plain resource loads with default download settings;
            // no reward data is applied to them here.
            return _createResourceCommand.ExecuteAsync<IHosPreRoundBadgeView>(path, DownloadSettings.Default, token);
        }

        public Task<OperationResult<IHosRoundProgressBarView>> CreateRoundProgressBarViewAsync(CancellationToken token)
        {
            var path = _pathResolver.GetRoundProgressBarPath();

            return _createResourceCommand.ExecuteAsync<IHosRoundProgressBarView>(path, DownloadSettings.Default, token);
        }

        public async Task<OperationResult<IRewardsTableView>> CreateRewardTableViewAsync(
            Size size, Size iconSize, SegmentAlignMode horizontalRewardsAligningMode, SegmentAlignMode verticalRewardsAligningMode, CancellationToken token)
        {
            // The table is built inside MarshalAndAwaitAsync, passing an empty map of text modes
            // per reward type.
            var result = await _threadEnvironment.MarshalAndAwaitAsync(() => new OperationResult<IRewardsTableView>(
                _rewardsTableViewFactory.Create(size, iconSize, horizontalRewardsAligningMode, verticalRewardsAligningMode, new Dictionary<RewardType, TextModes>())), token);

            var view = result.Result;
            // If cancellation arrived while the view was being built, the finished view is
            // disposed here so no view the caller never receives stays alive.
            if (token.IsCancellationRequested && result.IsCompleted)
            {
                view.Dispose();
                return new OperationResult<IRewardsTableView>();
            }

            return result;
        }

        private async Task<bool> SetupLadderLevelsAsync(IHosLadder ladder, IReadOnlyList<HosLevelModel> levels, bool showOldRewards, CancellationToken token)
        {
            // Rewards are taken in level order, so views[i] below belongs to levels[i].
            var rewards = levels.Select(l => l.CurrentReward).ToArray(levels.Count);
            var result = await LoadRewardsViewsAsync(rewards, token);
            if (result.IsCancelled)
            {
                // A cancelled batch fails the whole ladder setup before the loop, so no level gets
                // partial content.
                return false;
            }

            var views = result.Result;

            for (var i = 0; i < levels.Count; i++)
            {
                var rewardView = views[i];
                var levelView = ladder.LevelsViews[i];
                var levelModel = levels[i];
                var rewardText = GetRewardText(levelModel.CurrentReward);
                var oldRewardText = GetOldRewardText(levelModel);

                levelView.SetRewardText(rewardText);
                // The old reward line appears only when the caller asked for old rewards and the
                // level has one; GetOldRewardText turns a missing OldReward into an empty string.
                if (showOldRewards && !string.IsNullOrEmpty(oldRewardText))
                {
                    levelView.SetOldRewardText(oldRewardText);
                }

                if (string.IsNullOrEmpty(rewardText))
                {
                    levelView.SetCenteredRewardIcon(rewardView);
                }
                else
                {
                    levelView.SetLabeledRewardIcon(rewardView);
                }
            }

            return true;
        }

        private async Task<bool> SetupLadderBannersAsync(IHosLadder ladder, IReadOnlyList<HosLevelModel> levels, CancellationToken token)
        {
            // Carries a level's additional rewards over to the following level, so a banner is
            // shown for the level that defines them and also for the next one.
            IReadOnlyList<RewardModel> pairAdditionalRewards = null;

            for (var levelIndex = 0; levelIndex < levels.Count; levelIndex++)
            {
                var level = levels[levelIndex];
                if (level.HasAdditionalRewards)
                {
                    pairAdditionalRewards = level.AdditionalRewards;
                }

                // Example: for levels A (rewards X), B (none), C (none), D (rewards Y), banners go
                // to index 0 with X, 1 with X and 3 with Y, and none to index 2, because B clears
                // the carried list after using it.
                if (pairAdditionalRewards != null)
                {
                    if (!await InitializePromoBannerViewAsync(ladder, pairAdditionalRewards, levelIndex, token))
                    {
                        return false;
                    }

                    // A level without its own list uses up the carried one, so a single list
                    // covers at most two levels.
                    if (!level.HasAdditionalRewards)
                    {
                        pairAdditionalRewards = null;
                    }
                }
            }

            return true;
        }

        private async Task<bool> InitializePromoBannerViewAsync(IHosLadder ladder, IReadOnlyList<RewardModel> additionalRewards, int levelIndex, CancellationToken token)
        {
            var bannerView = ladder.GetPromoBanner(levelIndex);

            // Rewards are centred both ways inside the banner's holder, with sizes taken from the
            // banner itself.
            var result = await CreateRewardTableViewAsync(
                bannerView.RewardsHolderSize,
                bannerView.RewardIconSize,
                SegmentAlignMode.Center, SegmentAlignMode.Center,
                token);
            if (result.IsCancelled)
            {
                return false;
            }

            var rewardsTableView = result.Result;
            // Additional rewards are added with the Summary destination before the table is
            // attached to the banner.
            rewardsTableView.AddRewards(additionalRewards, RewardDestination.Summary);
            bannerView.AddRewardView(rewardsTableView);

            return true;
        }
        private Task<OperationResult<IContentView[]>> LoadRewardsViewsAsync(IReadOnlyList<RewardModel> rewards, CancellationToken stopToken)
        {
            // Each load is wrapped in a Func so it starts only when CreateAllOrDisposeAsync
            // invokes it, not while the array is being built.
            var tasks = rewards.Select(reward => new System.Func<Task<OperationResult<IContentView>>>(() => LoadRewardViewAsync(reward, stopToken))).ToArray(rewards.Count);

            return TransactionsFacade.CreateAllOrDisposeAsync(stopToken, tasks);
        }

        private async Task<OperationResult<IContentView>> LoadRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            // Creation runs through AsyncOps.TryOnBackgroundThread, followed by the same
            // late-cancellation disposal as in CreateRewardTableViewAsync.
            var result = await AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(reward, null), token);
            if (token.IsCancellationRequested && result.IsCompleted)
            {
                result.Result.Dispose();
                return new OperationResult<IContentView>();
            }
            return result;
        }

        private string GetRewardText(RewardModel reward)
        {
            // Texts use the SuperBigText mode; an empty result from the creator is what later
            // selects a centred icon.
            return _rewardDescriptionTextCreator.Create(reward.Type, new Options { Id = reward.ItemId, Amount = reward.Amount, ExpirationTime = reward.Amount }, TextModes.SuperBigText);
        }

        private string GetOldRewardText(HosLevelModel level)
        {
            // A null OldReward yields an empty string, which SetupLadderLevelsAsync treats as no
            // old reward.
            return level.OldReward == null ? string.Empty : GetRewardText(level.OldReward);
        }
    }
}
