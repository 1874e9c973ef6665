/*
 * A popup flow shown after Blitzy Treasure that displays the summary rewards and optionally shares
 * them to the feed. If the user's city has a collection-complete reward, it then shows the
 * complete-collection popup and the duplicates converter. The steps run in a fixed order inside
 * OnStart, and the component completes at the end unless it was disposed partway through. Rewards
 * are read from the rewards repository and filtered by the user's current city, and the city
 * facade is bound to that city when the component is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets.Download;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.Popups.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Info;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Components
{
    internal class BlitzyTreasureSummaryPopupComponent : LooseSlotComponentBase
    {
        /// <summary>
        /// The two lists passed from the module component: rewards to show in the summary, and
        /// duplicates handed to the converter.
        /// </summary>
        public class Parameters
        {
            public IReadOnlyList<BB.Features.Models.Rewards.RewardModel> SummaryRewards;
            public IReadOnlyList<BB.Features.Models.Rewards.RewardModel> DuplicateRewards;
        }

        private readonly Parameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsRepository _rewardsRepository;
        private readonly ISlotUserSession _userSession;
        private readonly BB.Features.City.ICityFacade _cityFacade;
        private readonly ICityCollectionProgressDataRepository _collectionProgressRepository;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IFeedpostSharingCommand _feedpostSharing;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IOpenBlitzyTreasureDuplicatesConverterCommand _openBlitzyTreasureDuplicatesConverterCommand;
        private readonly AuthenticatedSession _authenticatedSession;

        public BlitzyTreasureSummaryPopupComponent(
            Parameters parameters,
            IShowPopupCommand showPopupCommand,
            ISlotUserSession userSession, 
            IFeedpostSharingCommand feedpostSharing,
            ICityCollectionProgressDataRepository collectionProgressRepository,
            IRemoteResourceLoader remoteResourceLoader,
            IRewardsRepository rewardsRepository, 
            Func<int, BB.Features.City.ICityFacade> cityFacadeFactory,
            ISlotDataModelsHolder dataModelsHolder,
            IOpenBlitzyTreasureDuplicatesConverterCommand openBlitzyTreasureDuplicatesConverterCommand,
            AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _userSession = userSession;
            _feedpostSharing = feedpostSharing;
            _collectionProgressRepository = collectionProgressRepository;
            _remoteResourceLoader = remoteResourceLoader;
            _rewardsRepository = rewardsRepository;
            _dataModelsHolder = dataModelsHolder;
            _openBlitzyTreasureDuplicatesConverterCommand = openBlitzyTreasureDuplicatesConverterCommand;
            _authenticatedSession = authenticatedSession;

            // The facade is created for the city the user is in at construction time, and frame
            // rewards are looked up there.
            _cityFacade = cityFacadeFactory(_userSession.CityId);
        }

        /// <summary>
        /// Sharing runs only when the summary popup completes with true; the collection-complete
        /// steps depend only on the rewards repository.
        /// </summary>
        protected override async void OnStart()
        {
            var popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IBlitzyTreasureSummaryPopup, bool>(ViewContext, DisposeToken, popup =>
            {
                popup.SetRewards(_parameters.SummaryRewards);
            });

            if (popupResult.IsCompleted && popupResult.Result)
            {
                var btData = _dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<BlitzyTreasureData>();
                // Collects the item ids of collection rewards with a positive amount. For example,
                // amounts 2, 0 and 1 for items 5, 6 and 7 give [5, 7].
                var collected = _rewardsRepository.Get(RewardType.Collection)
                    .Where(i => i.Amount > 0)
                    .Select(i => i.ItemId)
                    .ToArray();
                await _feedpostSharing.ExecuteAsync(this, Feedpost.CollectionList(collected));

                // The extra share is posted only when the flow data supplies share data and the
                // session supports sharing.
                if (btData.ShareData != null && _authenticatedSession.SupportsSharing)
                    await _feedpostSharing.ExecuteAsync(this, btData.ShareData);
            }

            // Once disposed, it stops here without showing further popups or calling Complete.
            if (DisposeToken.IsCancellationRequested)
                return;

            var achievementReward = GetAchievementReward(RewardType.CollectionComplete);
            // The complete-collection popup and the duplicates converter are shown together, in
            // that order, and only for a collection-complete reward.
            if (achievementReward != null)
            {
                await ShowCompleteCollectionAsync(achievementReward);
                await ShowConvertDuplicatesPopupAsync();
            }

            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Picks the first FlowFinished reward of the given type whose options name the user's
        /// city. A reward with null Options never matches.
        /// </summary>
        private RewardModel GetAchievementReward(RewardType rewardType) =>
            _rewardsRepository.Get(RewardEvent.FlowFinished, rewardType)
                .Where(r => r.Options?.CityId == _userSession.CityId)
                .FirstOrDefault();

        /// <summary>
        /// Returns null unless there is both a frame reward for this city and a frame entry among
        /// the city's level 1 rewards.
        /// </summary>
        private RemoteResourceNode<ICollectionItemView> GetFrameNode()
        {
            var frameReward = GetAchievementReward(RewardType.Frame);
            if (frameReward == null)
                return null;

            var frame = _cityFacade.GetCityLevelRewards(1, BB.Features.City.RewardCategories.Frame)
                .FirstOrDefault(r => r.Type == BB.Features.Models.Rewards.RewardType.Frame);

            // The resource path embeds the frame's item id. For example, item 42 gives
            // dynamic/features/frames/42/frame.object.
            return frame == null
                ? null
                : new RemoteResourceNode<ICollectionItemView>(Canvas.Game, _remoteResourceLoader, true)
                {
                    Path = $"dynamic/features/frames/{frame.ItemId}/frame.object"
                };
        }

        private async Task ShowCompleteCollectionAsync(RewardModel achievementReward)
        {
            var frameNode = GetFrameNode();
            // The frame node is built before the popup opens and is passed to it together with the
            // collection reward id.
            var popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IBlitzyTreasureCompleteCollectionPopup, bool>(ViewContext, DisposeToken, popup =>
            {
                _collectionProgressRepository.TryGetCollectionReward(out int rewardId);
                popup.ShowCollectionCompleteScreen(rewardId, frameNode, true);
            });

            // The achievement is shared to the feed only when the popup returns true.
            if (popupResult.Result)
                await _feedpostSharing.ExecuteAsync(this, Feedpost.Achievement(achievementReward.ItemId));
        }

        private async Task ShowConvertDuplicatesPopupAsync()
        {
            // The duplicate rewards list from the parameters is passed unchanged to the converter
            // command.
            await _openBlitzyTreasureDuplicatesConverterCommand.ExecuteAsync(this, _parameters.DuplicateRewards);
        }
    }
}
