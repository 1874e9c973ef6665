/*
 * Turns a round's reward models into paged row-list views for the round summary screen, and
 * creates the reward explosion view on request. CreateRewardsLists merges non-chest rewards into
 * one model per type and sorts them, then appends each chest separately. It splits the result into
 * pages of at most ten rows and builds one list view per page. Row views come from the UI factory,
 * reward visuals from the reward view factory, and amount text from the description creator.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards
{
    /// <summary>
    /// Pairs a reward model with its built content view, so a row view receives both in one
    /// SetReward call.
    /// </summary>
    internal class RoundSummaryListRowReward
    {
        public readonly RewardModel Model;
        public readonly IContentView View;

        public RoundSummaryListRowReward(RewardModel model, IContentView view)
        {
            Model = model;
            View = view;
        }
    }

    internal class RoundSummaryRewardsListsFactory : IRoundSummaryRewardsListsFactory
    {
        /// <summary>
        /// A page holds at most ten rows, and splitting a longer list never leaves a last page with
        /// fewer than two rows.
        /// </summary>
        private const int MaxListRewardsCount = 10;
        private const int MinListRewardsCount = 2;

        private readonly IUiFactory _uiFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public RoundSummaryRewardsListsFactory(
            IUiFactory uiFactory,
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _uiFactory = uiFactory;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        /// <summary>
        /// With no rewards at all, the ten-or-fewer branch still yields one empty page, so one list
        /// view with no rows is returned.
        /// </summary>
        public IReadOnlyCollection<IRoundSummaryRewardsListView> CreateRewardsLists(
            IReadOnlyCollection<RewardModel> rewards)
        {
            var ordinalRewards = GetAggregatedOrdinalRewards(rewards);
            var containerRewards = GetContainerRewards(rewards);
            var rewardsLists = GetRewardsLists(ordinalRewards, containerRewards);
            return CreateRewardsListViews(rewardsLists);
        }

        public IRoundSummaryRewardExplosionView CreateRewardExplosionView()
        {
            return _uiFactory.Create<IRoundSummaryRewardExplosionView>();
        }

        /// <summary>
        /// Будут возвращены монеты, гемы, награды.
        /// Все награды одного типа объединятся в одну награду, сумма будет равна сумме действий.
        /// Отсортированы монеты, гемы, награды.
        /// </summary>
        /// <param name="rewards">Список наград</param>
        /// <returns>Список суммв наград без ящиков</returns>
        private static IReadOnlyCollection<RewardModel> GetAggregatedOrdinalRewards(
            IReadOnlyCollection<RewardModel> rewards)
        {
            // GroupBy keeps types in order of first appearance and OrderBy is stable, so after
            // coins and gems the other types keep that order. For example, [other 5, Coins 100,
            // other 3, Coins 50] gives [Coins 150, other 8].
            return rewards
                .Where(x => x.Type != RewardType.Chest)
                .GroupBy(g => g.Type)
                .Select(MergeRewardsToOne)
                .OrderBy(reward => reward.Type switch
                {
                    RewardType.CoinsWin => 0,
                    RewardType.GemsWin => 1,
                    _ => int.MaxValue
                })
                .ToList();
        }

        /// <summary>
        /// The result is the group's first element with Amount replaced by the group total. A gems
        /// result also gets ItemId 0, and all other fields keep the first element's values.
        /// </summary>
        private static RewardModel MergeRewardsToOne(IGrouping<RewardType, RewardModel> rewards)
        {
            var first = rewards.First();
            first.Amount = rewards.Sum(reward => reward.Amount);
            if (first.Type == RewardType.GemsWin)
            {
                first.ItemId = 0;
            }

            return first;
        }

        /// <param name="rewards">Список наград</param>
        /// <returns>Список ящиков</returns>
        private static IReadOnlyCollection<RewardModel> GetContainerRewards(IReadOnlyCollection<RewardModel> rewards)
        {
            // Chests are not merged, so each one keeps its own row in input order.
            return rewards.Where(x => x.Type == RewardType.Chest).ToList();
        }

        /// <summary>
        /// Full pages of ten are taken while at least two rewards would remain; eleven remaining
        /// are split into nine and two instead of ten and one. For example, 21 rewards give pages
        /// of 10, 9 and 2, and 25 rewards give 10, 10 and 5.
        /// </summary>
        private static IEnumerable<IEnumerable<RewardModel>> GetRewardsLists(
            IReadOnlyCollection<RewardModel> ordinalRewards,
            IReadOnlyCollection<RewardModel> containerRewards)
        {
            if (ordinalRewards.Count + containerRewards.Count <= MaxListRewardsCount)
            {
                yield return ordinalRewards.Concat(containerRewards);
            }
            else
            {
                var rewardsToDisplay = ordinalRewards.Concat(containerRewards).ToList();
                while (rewardsToDisplay.Count >= MaxListRewardsCount)
                {
                    if (rewardsToDisplay.Count == MaxListRewardsCount ||
                        rewardsToDisplay.Count - MaxListRewardsCount >= MinListRewardsCount)
                    {
                        yield return rewardsToDisplay.Take(MaxListRewardsCount);
                        rewardsToDisplay = rewardsToDisplay.Skip(MaxListRewardsCount).ToList();
                    }
                    else
                    {
                        var lastButOneBatchSize = rewardsToDisplay.Count - MinListRewardsCount;
                        yield return rewardsToDisplay.Take(lastButOneBatchSize);
                        yield return rewardsToDisplay.Skip(lastButOneBatchSize);
                        yield break;
                    }
                }

                // Holds the fewer than ten rewards left after the full pages. An exact multiple of
                // ten leaves none, so 20 rewards give just two pages.
                if (rewardsToDisplay.Count > 0)
                {
                    yield return rewardsToDisplay;
                }
            }
        }

        private IReadOnlyCollection<IRoundSummaryRewardsListView> CreateRewardsListViews(
            IEnumerable<IEnumerable<RewardModel>> rewardsLists)
        {
            var lists = new List<IRoundSummaryRewardsListView>();
            foreach (var rewards in rewardsLists)
            {
                var rewardsListView = _uiFactory.Create<IRoundSummaryRewardsListView>();
                var rewardRows = CreateListRowViews(rewards.ToList());
                rewardsListView.SetListRowViews(rewardRows);
                lists.Add(rewardsListView);
            }

            return lists;
        }

        private IReadOnlyCollection<IRoundSummaryRewardsListRowView> CreateListRowViews(
            IReadOnlyCollection<RewardModel> rewards)
        {
            var rowViews = new List<IRoundSummaryRewardsListRowView>();
            foreach (var reward in rewards)
            {
                var rewardView = _rewardViewFactory.Create(reward);
                var rowReward = new RoundSummaryListRowReward(reward, rewardView);
                // The row kind follows IsContainerReward, not the type check used above. Only
                // default rows get an amount text, built with FormatWithShorting.
                if (reward.IsContainerReward())
                {
                    var containerRowView = _uiFactory.Create<IRoundSummaryContainerListRowView>();
                    containerRowView.SetReward(rowReward);

                    rowViews.Add(containerRowView);
                }
                else
                {
                    var rewardRow = _uiFactory.Create<IRoundSummaryDefaultListRowView>();
                    rewardRow.SetReward(rowReward);
                    var description = _rewardDescriptionTextCreator.CreateSimple(reward, TextModes.FormatWithShorting);
                    rewardRow.SetAmount(description);

                    rowViews.Add(rewardRow);
                }
            }

            return rowViews;
        }
    }
}
