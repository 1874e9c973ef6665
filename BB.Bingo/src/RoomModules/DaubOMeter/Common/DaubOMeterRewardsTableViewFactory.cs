/*
 * Creates the rewards table in order, one item per reward. Each item is a shell view holding the
 * reward's element view and description text, wrapped by an animation view. Creation is
 * sequential, so a cancel at any step disposes every item built so far and returns an empty
 * result. The table view is created only after all items exist.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    /// <summary>
    /// Builds the meter's rewards table: one reward shell per prize, with the prize's view and
    /// text in the tier text's colours, each covered by a reward animation view.
    /// </summary>
    internal class DaubOMeterRewardsTableViewFactory : IDaubOMeterRewardsTableViewFactory
    {
        private readonly IDaubOMeterViewsFactory _viewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly Func<IDaubOMeterRewardsTableView> _createTableView;
        private readonly Func<IDaubOMeterRewardAnimationView, IDaubOMeterRewardsTableItemView> _createTableItemView;

        public DaubOMeterRewardsTableViewFactory(IDaubOMeterViewsFactory viewsFactory, IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator, Func<IDaubOMeterRewardsTableView> createTableView,
            Func<IDaubOMeterRewardAnimationView, IDaubOMeterRewardsTableItemView> createTableItemView)
        {
            _viewsFactory = viewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _createTableView = createTableView;
            _createTableItemView = createTableItemView;
        }

        public async Task<OperationResult<IDaubOMeterRewardsTableView>> CreateAsync(RewardModel[] rewards, DaubOMeterRewardsTableParameters parameters, CancellationToken token)
        {
            // Holds the items built so far; every cancel path disposes them because the caller
            // never receives them.
            var items = new List<IDaubOMeterRewardsTableItemView>();
            foreach (var reward in rewards)
            {
                var shellResult = await _viewsFactory.CreateRewardShellViewAsync(token);
                if (shellResult.IsCancelled)
                {
                    items.ForEach(item => item.Dispose());
                    return new OperationResult<IDaubOMeterRewardsTableView>();
                }

                var shell = shellResult.Result;
                var elementResult = await _rewardViewFactory.CreateAsync(reward, token, parameters.RewardSize);
                if (elementResult.IsCancelled)
                {
                    // The shell is not in items yet, so it has to be disposed separately.
                    shell.Dispose();
                    items.ForEach(item => item.Dispose());
                    return new OperationResult<IDaubOMeterRewardsTableView>();
                }

                // Reward types missing from RewardsTextModesSettings use TextModes.Default.
                var textMode = DaubOMeterConstants.RewardsTextModesSettings.TryGetValue(reward.Type, out var mode) ? mode : TextModes.Default;
                shell.Configure(elementResult.Result, _rewardDescriptionTextCreator.Create(reward.Type, new Options { Amount = reward.Amount }, textMode));
                // Colours come from the table parameters and are the same for every reward.
                shell.SetTextColors(parameters.TextOutLinesColors, parameters.TextColor);

                // On cancel, this call has already disposed the shell, so only the earlier items
                // are disposed below.
                var itemResult = await CreateRewardsTableItemViewAsync(shell, parameters, token);
                if (itemResult.IsCancelled)
                {
                    items.ForEach(item => item.Dispose());
                    return new OperationResult<IDaubOMeterRewardsTableView>();
                }

                items.Add(itemResult.Result);
            }

            // With an empty rewards array, no view is downloaded and the table gets zero items.
            var table = _createTableView();
            table.SetItemsViews(items.ToArray());
            return new OperationResult<IDaubOMeterRewardsTableView>(table);
        }

        /// <summary>
        /// Public, so a single reward view can be wrapped on its own; on cancel it disposes
        /// rewardView, which means the caller hands over ownership.
        /// </summary>
        public async Task<OperationResult<IDaubOMeterRewardsTableItemView>> CreateRewardsTableItemViewAsync(IContentView rewardView, DaubOMeterRewardsTableParameters parameters, CancellationToken token)
        {
            var animationResult = await _viewsFactory.CreateRewardAnimationViewAsync(token);
            if (animationResult.IsCancelled)
            {
                rewardView.Dispose();
                return new OperationResult<IDaubOMeterRewardsTableItemView>();
            }

            var animationView = animationResult.Result;
            // The animation view covers the reward's content, and the injected factory builds the
            // item view around the animation view.
            animationView.Cover(rewardView.Content);
            return new OperationResult<IDaubOMeterRewardsTableItemView>(_createTableItemView(animationView));
        }
    }
}
