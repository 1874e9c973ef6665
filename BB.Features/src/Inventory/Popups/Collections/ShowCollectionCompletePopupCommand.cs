/*
 * Shows a collection-complete popup for a city and picks which tier to display. It uses the
 * turn-in city-coin rewards when present, and otherwise the city's current tier. Popup resources
 * are preloaded first, asking the user to retry on failure. The popup is shown only if everything
 * loads. It is configured with the city postcard, an optional collection tier and at most four
 * rewards. When the popup reports completion, a feed post is shared for each achievement reward,
 * one after another. The reward cap is kept in an instance counter that ConfigurePopup resets.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Inventory.Popups.Collections.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Loader;
using BB.UI.ShowingBehavior;
using Monosyne;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Inventory.Popups.Collections
{
    public class ShowCollectionCompletePopupCommand : IShowCollectionCompletePopupCommand
    {
        /// <summary>
        /// Slots are filled in a fixed order: credits, daily credits, coins, daily coins, dauber,
        /// frame. Anything past the fourth slot is not shown.
        /// </summary>
        private const int MaxRewardsCount = 4;

        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;

        /// <summary>
        /// Counts rewards added to the popup being configured; reset at the start of each popup.
        /// </summary>
        private int _rewardsCount;

        public ShowCollectionCompletePopupCommand(IShowPopupCommand showPopupCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            IPreloadResourcesCommand preloadResourcesCommand)
        {
            _showPopupCommand = showPopupCommand;
            _feedpostSharingCommand = feedpostSharingCommand;
            _cityFacadeFactory = cityFacadeFactory;
            _preloadResourcesCommand = preloadResourcesCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards)
        {
            // First throws on an empty array; the city id comes from the first reward's options.
            var cityId = rewards.First().Options.CityId;
            return ExecuteAsync(controller, cityId, rewards);
        }

        public async Task ExecuteAsync(ControllerBase controller, int cityId, RewardModel[] rewards)
        {
            var cancellationToken = controller.StopToken;
            var cityFacade = _cityFacadeFactory(cityId);

            // Without a turn-in city-coin tier, the current tier number is cast straight to
            // CityTier. The number is therefore taken as the enum's underlying value.
            if (!TryGetCityTierFromRewards(rewards, out var cityTier))
            {
                cityTier = (CityTier)cityFacade.TiersInfo.GetCurrentTier().Number;
            }

            var preloadCheckpoints = PackageAttributes.Checkpoints.PopupCollectionComplete;
            // If preloading does not finish with every resource loaded, the method ends without
            // showing the popup or sharing anything.
            var allPreloaded = await _preloadResourcesCommand.ExecuteAsync(preloadCheckpoints, controller.ViewContext,
                cancellationToken, PreloadMode.AskForRetry);
            if (allPreloaded)
            {
                var result = await _showPopupCommand
                    .CreateAndShowPopupAsync<ICollectionCompletePopup, Unit>(controller.ViewContext,
                        cancellationToken, popup => { ConfigurePopup(popup, cityFacade, cityTier, rewards); },
                        ShowingBehaviors.DefaultNoTapOutside);
                // The query is lazy, so it is enumerated only when the popup result is completed.
                var achievementRewards = rewards.Where(r => r.Type == RewardType.Achievement);
                if (result.IsCompleted)
                {
                    foreach (var achievementReward in achievementRewards)
                    {
                        // Each share is awaited before the next begins, so feed posts run one at a
                        // time in reward order.
                        await _feedpostSharingCommand.ExecuteAsync(controller,
                            Feedpost.Achievement(achievementReward.ItemId));
                    }
                }
            }
        }

        private static bool TryGetCityTierFromRewards(RewardModel[] rewards, out CityTier cityTier)
        {
            // Rewards with null options are skipped, so reading CityTier cannot hit a null.
            var tiers = rewards.Where(r =>
                    r.Event == RewardEvent.Turnin && r.Type == RewardType.CityCoin && r.Options != null)
                .Select(r => r.Options.CityTier).ToArray();
            if (tiers.Length > 0)
            {
                // Each tier above Gold counts as Gold before the maximum is taken. The result is
                // the highest turn-in tier, capped at Gold.
                cityTier = tiers.Max(tier => tier >= CityTier.Gold ? CityTier.Gold : tier);
                return true;
            }

            cityTier = CityTier.None;
            return false;
        }

        private void ConfigurePopup(ICollectionCompletePopup popup, ICityFacade cityFacade, CityTier tier,
            RewardModel[] rewards)
        {
            // The reset is needed because this command instance is reused across popups.
            _rewardsCount = 0;
            var city = cityFacade.City;
            // For city id 7, the path is
            // dynamic/<type>/city_7/postcard_small/postcard_small.object, with <type> from
            // TypeAsString.
            var cityImagePath =
                $"dynamic/{city.TypeAsString()}/city_{city.Id}/postcard_small/postcard_small.object";
            popup.SetCity(cityFacade.Name, cityImagePath);
            // The collection tier is set only when the city has more than one collection.
            if (cityFacade.TiersInfo.HasMultipleCollections)
            {
                popup.SetCollection(tier);
            }

            // Every credits reward takes its own slot, while only the first daily credits reward
            // is considered.
            foreach (var reward in rewards.Where(r => r.Type == RewardType.Credits))
            {
                TryAddReward(() => popup.SetCredits(reward.Amount));
            }

            var dailyCreditsReward = rewards.FirstOrDefault(r => r.Type == RewardType.DailyCredits);
            if (dailyCreditsReward != null)
            {
                TryAddReward(() => popup.SetDailyCredits(dailyCreditsReward.Amount));
            }

            foreach (var reward in rewards.Where(r => r.Type == RewardType.Coins))
            {
                TryAddReward(() => popup.SetCoins(reward.Amount));
            }

            var dailyCoinsReward = rewards.FirstOrDefault(r => r.Type == RewardType.DailyCoins);
            if (dailyCoinsReward != null)
            {
                TryAddReward(() => popup.SetDailyCoins(dailyCoinsReward.Amount));
            }

            var dauberReward = rewards.FirstOrDefault(r => r.Type == RewardType.Dauber);
            if (dauberReward != null)
            {
                TryAddReward(() => popup.SetDauber(dauberReward.ItemId));
            }

            var frameReward = rewards.FirstOrDefault(r => r.Type == RewardType.Frame);
            if (frameReward != null)
            {
                TryAddReward(() => popup.SetAvatarFrame(frameReward.ItemId));
            }
        }

        /// <summary>
        /// The count rises on every call, even when the action is skipped. Calls one to four run,
        /// and the fifth sees 4 and is dropped.
        /// </summary>
        private void TryAddReward(Action addRewardAction)
        {
            if (_rewardsCount++ < MaxRewardsCount)
            {
                addRewardAction();
            }
        }
    }
}
