/*
 * Given a non-empty reward set, the command shows the reward lists built by the lists factory one
 * at a time in the placeholder. Each list stays for a configured hold and is then removed and
 * disposed before the next one. When all lists are gone, the same rewards are turned into fly
 * animations aimed at the view and context this command was built with. Those flights play after a
 * configured delay. Cancellation is checked before each list, after the lists, and after the
 * flights are built, and any of these checks ends the command quietly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards
{
    /// <summary>
    /// Shows a finished round's rewards as lists in the placeholder, one list after another, then
    /// flies them to the summary view's counters. Made per state by a
    /// Func&lt;IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand&gt;.
    /// </summary>
    internal class RoundSummaryShowRewardsListsCommand : IRoundSummaryShowRewardsCommand
    {
        private readonly IRoundSummaryView _view;
        private readonly RoundSummaryContext _context;
        private readonly IRoundSummaryRewardsListsFactory _rewardsListsFactory;
        private readonly IRoundSummaryRewardsAnimationsFactory _rewardsAnimationsFactory;

        public RoundSummaryShowRewardsListsCommand(
            IRoundSummaryView view,
            RoundSummaryContext context,
            IRoundSummaryRewardsListsFactory rewardsListsFactory,
            IRoundSummaryRewardsAnimationsFactory rewardsAnimationsFactory)
        {
            _view = view;
            _context = context;
            _rewardsListsFactory = rewardsListsFactory;
            _rewardsAnimationsFactory = rewardsAnimationsFactory;
        }

        public async Task ExecuteAsync(
            ContainerNode rewardsListPlaceholder,
            IReadOnlyCollection<RewardModel> rewards,
            IFramePulse framePulse,
            RoundSummaryShowRewardsCommandConfig config,
            CancellationToken token)
        {
            // With a null or empty collection, no list is shown and no flight plays.
            if (rewards == null || rewards.Count == 0)
            {
                return;
            }

            foreach (var rewardsList in _rewardsListsFactory.CreateRewardsLists(rewards))
            {
                // A list that arrives after cancellation is disposed without being shown.
                // Enumeration stops there.
                if (token.IsCancellationRequested)
                {
                    rewardsList.Dispose();
                    return;
                }

                rewardsListPlaceholder.AddChild(rewardsList);
                await rewardsList.ShowRewardsAsync();
                // The list is held on the frame pulse for ShowRewardsDurationMs. For example, 2000
                // with three lists means at least 6 seconds of holding, on top of each list's show
                // animation.
                await new EmptyIntervalAction(config.ShowRewardsDurationMs).StartActionAsync(framePulse, token);
                // The list is removed before it is disposed, so the placeholder is empty again for
                // the next list and never holds a disposed node.
                rewardsListPlaceholder.RemoveChild(rewardsList);
                rewardsList.Dispose();
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The flights are built from the whole reward collection at once, not list by list.
            var flyActions = await _rewardsAnimationsFactory.CreateAccuredFlyRewardsAnimationsAsync(
                rewards.ToList(), _view, _context, token);
            // With no flights there is nothing to play, and the configured delay is skipped as
            // well.
            if (token.IsCancellationRequested || flyActions.Count == 0)
            {
                return;
            }

            // The delay and the flights run one after another. For example, a 500 ms delay
            // followed by three 400 ms flights lasts 1700 ms.
            await new Sequence(new EmptyIntervalAction(config.FlyRewardsDelayMs), new Sequence(flyActions))
                .StartActionAsync(framePulse, token);
        }
    }
}
