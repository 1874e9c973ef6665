/*
 * Turns a round's reward list into the sorted view models for the extended round results popup.
 * ConvertToViewModels walks the rewards once. Boost rewards and any other supported type are
 * emitted as soon as they are met. Coins, credits, powerups, xp and stars are summed; collection
 * items are grouped by item id; reward containers are grouped by type and staged-chest subtype;
 * minigame point rewards are gathered per type. All of these merged entries are emitted after the
 * loop, and each view model carries factories that build its views lazily at a given size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.CollectionItemBackground;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardContainer;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common
{
    internal class RoundResultsExtendedDataModelFactory : IRoundResultsExtendedDataModelFactory
    {
        /// <summary>
        /// Subtype key shared by every non-staged reward container, so all containers of one such
        /// type merge into a single entry.
        /// </summary>
        private const int DefaultRewardsContainerSubType = -1;

        private readonly GameSession _gameSession;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly IBoostIconViewFactory _boostIconViewFactory;
        private readonly ICollectionBackgroundViewFactory _collectionBackgroundViewFactory;

        public RoundResultsExtendedDataModelFactory(GameSession gameSession,
            Func<int, ICityFacade> cityFacadeFactory, IRewardViewFactory rewardViewFactory,
            IBadgeViewFactory badgeViewFactory,
            IBoostIconViewFactory boostIconViewFactory,
            ICollectionBackgroundViewFactory collectionBackgroundViewFactory)
        {
            _gameSession = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
            _rewardViewFactory = rewardViewFactory;
            _badgeViewFactory = badgeViewFactory;
            _boostIconViewFactory = boostIconViewFactory;
            _collectionBackgroundViewFactory = collectionBackgroundViewFactory;
        }

        public RoundResultsExtendedDataModel Create(IEnumerable<RewardModel> rewards)
        {
            // ToList forces the lazy iterator so the rewards are read here. Sort then uses the
            // view models' default comparer, so the order ConvertToViewModels yields is only the
            // order before sorting.
            var viewModels = ConvertToViewModels(rewards).ToList();
            viewModels.Sort();
            return new RoundResultsExtendedDataModel(viewModels, 6);
        }

        /// <summary>
        /// Iterator with two phases: entries for single rewards are yielded during the loop, and
        /// merged entries after it in a fixed order. That order is coins, credits, powerups, xp,
        /// stars, collections, containers, then each point type.
        /// </summary>
        private IEnumerable<RoundResultExtendedViewModel> ConvertToViewModels(IEnumerable<RewardModel> rewards)
        {
            // Running totals. A type whose total ends at zero or below produces no entry, so coins
            // of 100 and -30 show 70, while coins of 30 and -30 show nothing.
            long coinsSum = 0;
            long creditsSum = 0;
            long powerupsSum = 0;
            long xpSum = 0;
            long starsSum = 0;
            var groupedCollectionItemsRewards = new Dictionary<int, List<RewardModel>>();
            var groupedRewardContainers = new Dictionary<RewardContainerType, Dictionary<int, List<RewardModel>>>();
            var scratchCardsPointsRewards = new List<RewardModel>();
            var blastDaubPointsRewards = new List<RewardModel>();
            var dicePointsRewards = new List<RewardModel>();
            var coloringDaubPointsRewards = new List<RewardModel>();
            var pickPackPointsRewards = new List<RewardModel>();
            var hiddenObjectsSymbolsRewards = new List<RewardModel>();
            var craftSymbolsRewards = new List<RewardModel>();
            var pvpPointsRewards = new List<RewardModel>();
            var pickCrabSymbolsRewards = new List<RewardModel>();

            foreach (var rewardModel in rewards)
            {
                switch (rewardModel.Type)
                {
                    case RewardType.Coins:
                        coinsSum += rewardModel.Amount;
                        break;
                    case RewardType.Credits:
                        creditsSum += rewardModel.Amount;
                        break;
                    case RewardType.Powerups:
                        // Powerup amounts of zero or less are skipped rather than netted, unlike
                        // coins, credits, xp and stars. For example, powerups of 5 and -2 show 5,
                        // while coins of 5 and -2 show 3.
                        if (rewardModel.Amount > 0)
                        {
                            powerupsSum += rewardModel.Amount;
                        }
                        break;
                    case RewardType.Xp:
                        xpSum += rewardModel.Amount;
                        break;
                    // All three collection reward types share one dictionary keyed only by ItemId.
                    // Same-id rewards of different collection types therefore merge, and the
                    // merged entry takes its type and city from the first reward in the group.
                    case RewardType.Collection:
                    case RewardType.FreeCollection:
                    case RewardType.DynamicCollection:
                        if (rewardModel.Amount > 0)
                        {
                            if (!groupedCollectionItemsRewards.TryGetValue(rewardModel.ItemId, out var list))
                            {
                                groupedCollectionItemsRewards[rewardModel.ItemId] = list = new List<RewardModel>();
                            }

                            list.Add(rewardModel);
                        }
                        break;
                    // Boost rewards are not merged: each yields its own entry at once, with the
                    // boost icon on top and a duration badge below built from
                    // Options.SecondsPurchased.
                    case RewardType.BoostDaubAlert:
                        yield return CreateViewModel(rewardModel.Type,
                            s => _boostIconViewFactory.CreateDaubAlert(),
                            s => CreateBoostBadge(rewardModel.Options.SecondsPurchased));
                        break;
                    case RewardType.BoostEliteConsumable:
                        yield return CreateViewModel(rewardModel.Type,
                            s => _boostIconViewFactory.CreateElite(),
                            s => CreateBoostBadge(rewardModel.Options.SecondsPurchased));
                        break;
                    case RewardType.BoostDoubleXp:
                        yield return CreateViewModel(rewardModel.Type,
                            s => _boostIconViewFactory.CreateDoubleXp(),
                            s => CreateBoostBadge(rewardModel.Options.SecondsPurchased));
                        break;
                    case RewardType.Stars:
                        starsSum += rewardModel.Amount;
                        break;
                    case RewardType.RewardContainer:
                        if (rewardModel.Amount > 0)
                        {
                            // Containers are grouped by container type, then by staged-chest type
                            // id for staged chests. Two staged chests with ids 1 and 2 stay
                            // separate, while two containers of another type with amounts 1 and 2
                            // become one entry labelled 3.
                            var options = RewardContainerOptions.CreateFromReward(rewardModel);
                            var rewardContainerType = options.Type;
                            if (!groupedRewardContainers.TryGetValue(rewardContainerType,
                                out var containerGroup))
                            {
                                groupedRewardContainers[rewardContainerType] = containerGroup =
                                    new Dictionary<int, List<RewardModel>>();
                            }

                            var innerChestType = rewardContainerType == RewardContainerType.StagedChest
                                ? options.StagedChestTypeId
                                : DefaultRewardsContainerSubType;
                            if (!containerGroup.TryGetValue(innerChestType, out var list))
                            {
                                containerGroup[innerChestType] = list = new List<RewardModel>();
                            }

                            list.Add(rewardModel);
                        }
                        break;
                    // Point-type rewards are kept whole whatever their Amount, because their shown
                    // total comes from a per-type Options field that is summed after the loop.
                    case RewardType.ScratchCardsPoints:
                        scratchCardsPointsRewards.Add(rewardModel);
                        break;
                    case RewardType.BlastDaubPoints:
                        blastDaubPointsRewards.Add(rewardModel);
                        break;
                    case RewardType.DicePoints:
                        dicePointsRewards.Add(rewardModel);
                        break;
                    case RewardType.ColoringDaubPoints:
                        coloringDaubPointsRewards.Add(rewardModel);
                        break;
                    case RewardType.PickPackPoints:
                        pickPackPointsRewards.Add(rewardModel);
                        break;
                    case RewardType.HiddenObjectsSymbols:
                        hiddenObjectsSymbolsRewards.Add(rewardModel);
                        break;
                    case RewardType.CraftSymbols:
                        craftSymbolsRewards.Add(rewardModel);
                        break;
                    case RewardType.PvpPoints:
                        pvpPointsRewards.Add(rewardModel);
                        break;
                    case RewardType.PickCrabSymbols:
                        pickCrabSymbolsRewards.Add(rewardModel);
                        break;
                    // Any other type is shown on its own, but only when the reward view factory
                    // reports it as supported; other rewards are dropped.
                    default:
                        if (_rewardViewFactory.IsSupported(rewardModel))
                        {
                            yield return CreateViewModel(rewardModel);
                        }

                        break;
                }
            }

            // These entries are built from the type alone, not from a source reward, and use the
            // total as their label.
            if (coinsSum > 0)
            {
                yield return CreateViewModel(RewardType.Coins, coinsSum);
            }

            if (creditsSum > 0)
            {
                yield return CreateViewModel(RewardType.Credits, creditsSum);
            }

            if (powerupsSum > 0)
            {
                yield return CreateViewModel(RewardType.Powerups, powerupsSum);
            }

            if (xpSum > 0)
            {
                yield return CreateViewModel(RewardType.Xp, xpSum);
            }

            if (starsSum > 0)
            {
                yield return CreateViewModel(RewardType.Stars, starsSum);
            }

            // A list is created only right before an Add, so every group has a first element. A
            // group whose city has no collection in the session yields nothing.
            foreach (var grouping in groupedCollectionItemsRewards.Values)
            {
                var first = grouping.First();
                if (TryCreateViewModel(first.Type, first.Options.CityId, first.ItemId,
                    grouping.Sum(r => r.Amount), out var viewModel))
                {
                    yield return viewModel;
                }
            }

            // One entry per pair of container type and subtype. It is labelled with the summed
            // Amount but drawn from the group's first reward.
            foreach (var containerGroup in groupedRewardContainers.Values)
            {
                foreach (var rewardModels in containerGroup.Values)
                {
                    yield return CreateRewardContainerViewModel(rewardModels.First(), rewardModels.Sum(r => r.Amount));
                }
            }

            if (scratchCardsPointsRewards.Count > 0)
            {
                yield return CreateViewModel(scratchCardsPointsRewards, r => r.Options.ScratchCards.Points);
            }

            if (blastDaubPointsRewards.Count > 0)
            {
                yield return CreateViewModel(blastDaubPointsRewards, r => r.Options.Blast.Points);
            }

            if (dicePointsRewards.Count > 0)
            {
                yield return CreateViewModel(dicePointsRewards, r => r.Options.Dice.Points);
            }

            if (coloringDaubPointsRewards.Count > 0)
            {
                yield return CreateViewModel(coloringDaubPointsRewards, r => r.Options.Coloring.Points);
            }

            if (pickPackPointsRewards.Count > 0)
            {
                yield return CreateViewModel(pickPackPointsRewards, r => r.Options.PickPack.Points);
            }

            if (hiddenObjectsSymbolsRewards.Count > 0)
            {
                // Hidden objects and craft points are nullable, and a missing value counts as 0 in
                // the sum.
                yield return CreateViewModel(hiddenObjectsSymbolsRewards, r => r.Options.HiddenObjects.Points ?? 0);
            }

            if (craftSymbolsRewards.Count > 0)
            {
                yield return CreateViewModel(craftSymbolsRewards, r => r.Options.Craft.Points ?? 0);
            }

            if (pvpPointsRewards.Count > 0)
            {
                yield return CreateViewModel(pvpPointsRewards, r => r.Options.Pvp.Points);
            }

            if (pickCrabSymbolsRewards.Count > 0)
            {
                yield return CreateViewModel(pickCrabSymbolsRewards, r => r.Options.PickCrab.Points);
            }
        }

        /// <summary>
        /// Sums the selected Options points rather than Amount and uses the first reward for the
        /// type and the view. If the sum is zero or less, the entry has no label.
        /// </summary>
        private RoundResultExtendedViewModel CreateViewModel(IReadOnlyCollection<RewardModel> rewards,
            Func<RewardModel, int> selector)
        {
            var sum = rewards.Sum(selector);
            return CreateViewModel(rewards.First(), sum);
        }

        private RoundResultExtendedViewModel CreateViewModel(RewardModel rewardModel)
        {
            return CreateViewModel(rewardModel, rewardModel.Amount);
        }

        /// <summary>
        /// Same as the reward-and-amount overload, except that it passes
        /// RewardDestination.LastRoundResult to the view factory.
        /// </summary>
        private RoundResultExtendedViewModel
            CreateRewardContainerViewModel(RewardModel rewardModel, long amount)              
        {
            return new RoundResultExtendedViewModel(
                rewardModel.Type, null, GetDescription(amount),
                size => _rewardViewFactory.Create(rewardModel, size, RewardDestination.LastRoundResult));
        }

        private RoundResultExtendedViewModel CreateViewModel(RewardModel rewardModel, long amount)
        {
            return new RoundResultExtendedViewModel(
                rewardModel.Type, null, GetDescription(amount),
                size => _rewardViewFactory.Create(rewardModel, size));
        }

        /// <summary>
        /// Returns null for zero or negative amounts, so no label is shown. Other amounts are
        /// formatted with ToCommaSeparatedString.
        /// </summary>
        private string GetDescription(long amount)
        {
            return amount <= 0 ? null : amount.ToCommaSeparatedString();
        }

        private RoundResultExtendedViewModel CreateViewModel(RewardType type, long amount)
        {
            // Unlike the reward-based overloads, this one formats the amount without the null
            // check. All callers in this class pass only totals greater than zero.
            return new RoundResultExtendedViewModel(type, null, amount.ToCommaSeparatedString(),
                size => _rewardViewFactory.Create(type, new Options
                {
                    Size = size
                }));
        }

        /// <summary>
        /// Finds the collection by the reward's CityId, then the item by id within it, and builds
        /// the city facade from the collection's CityId. The title is the item name and the
        /// subtitle is the city name followed by " Collection". The view wraps the collection icon
        /// in a count background, and that background is hidden when the city's collection type is
        /// Puzzle.
        /// </summary>
        private bool TryCreateViewModel(RewardType type, int cityId, int itemId, long amount,
            out RoundResultExtendedViewModel model)
        {
            if (_gameSession.Collections.TryGetValue(cityId, out var collection))
            {
                var item = collection.GetItemById(itemId);
                var cityFacade = _cityFacadeFactory(collection.CityId);
                model = new RoundResultExtendedViewModel(
                    type, item.Name, $"{cityFacade.Name} Collection",
                    s => _collectionBackgroundViewFactory.Create(amount,
                        size => _rewardViewFactory.Create(RewardType.Collection, new Options
                        {
                            Id = itemId,
                            Size = size
                        }), cityFacade.City.CollectionType == Features.City.Models.CollectionType.Puzzle));
                return true;
            }
            
            model = null;
            return false;
        }

        private static RoundResultExtendedViewModel CreateViewModel(RewardType type, 
            Func<Size, IContentView> topViewFactory,
            Func<Size, IContentView> bottomViewFactory)
        {
            return new RoundResultExtendedViewModel(type, null, null, topViewFactory, bottomViewFactory);
        }

        /// <summary>
        /// Single-unit durations put the two parts returned by GetHighestTimeUnitNameAndValue into
        /// the badge's title and description. Other durations get one short string, formatted with
        /// the DenyZero setting, as the title only.
        /// </summary>
        private IContentView CreateBoostBadge(int secondsLeft)
        {
            var badge = _badgeViewFactory.CreateBoostBadge();

            if (secondsLeft.IsSingleUnitTime())
            {
                var (description, title) = TimeFormatter.GetHighestTimeUnitNameAndValue(secondsLeft);
                badge.WithTitleAndDescription(title, description);
            }
            else
            {
                var description = TimeFormatter.ToShortDescriptionString(secondsLeft,
                    TimeFormatter.Settings.DenyZero);
                badge.WithTitle(description);
            }

            return badge;
        }
    }
}
