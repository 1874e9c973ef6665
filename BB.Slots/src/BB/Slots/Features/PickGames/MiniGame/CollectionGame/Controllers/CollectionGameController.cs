/*
 * Drives the collection mini game. It builds the indexed view, runs each round through
 * CollectionGameRoundController, and chooses what to post when a round result is shared. Before
 * finishing, it shows a collection-complete screen if a post-scatter collection reward exists for
 * the current city. That screen waits for the collect button and may share an achievement post
 * before the base completion runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets.Download;
using BB.Commands;
using BB.Features.City;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Controllers;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Controllers
{
	internal class CollectionGameController : MiniPickGameController<ICollectionGameView>
	{
		private readonly ICityFacade _cityFacade;
		private readonly IRemoteResourceLoader _remoteResourceLoader;
		private readonly IRewardsRepository _rewardsRepository;

		private readonly ICityCollectionProgressDataRepository _collectionProgressRepository;

		public CollectionGameController(
			PickGameParams parameters,
			ISlotUserSession userSession,
			ISlotViewsFactory slotViewsFactory,
			ISpinWinsCollector spinWinsCollector,
			IMachineSoundModel machineSoundModel,
			IFeedpostSharingCommand feedpostSharing,
			ICreateControllerCommand createControllerCommand,
			IRemoteResourceLoader remoteResourceLoader,
			Func<int, ICityFacade> cityFacadeFactory,
			IRewardsRepository rewardsRepository,
			ICityCollectionProgressDataRepository collectionProgressRepository) :
			base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing,
				createControllerCommand)
		{
			_remoteResourceLoader = remoteResourceLoader;
			_rewardsRepository = rewardsRepository;
			_collectionProgressRepository = collectionProgressRepository;

			// The facade is bound to the session's city once, at construction.
			_cityFacade = cityFacadeFactory(userSession.CityId);
		}

		protected override ICollectionGameView CreateView()
		{
			var view = CreateIndexedView();
			view.WithModel(Params.Model);
			
			return view;
		}

		protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view) =>
			CreateRoundControllerInternalAsync<CollectionGameRoundController>(view);

		protected override Task ShareAsync(int cityId, PickGameRoundCompletedResult result)
		{
			// Gathers the ids of collection items picked over the whole game. Collection picks
			// with no collection reward entry are skipped, and duplicate ids are kept.
			var collections = result.State.AllPerformedPicks
				.Where(p => p.Action == PickAction.Collection)
				.Where(p => p.Rewards.ContainsKey(PickGameRewardType.Collection))
				.Select(p => p.Rewards[PickGameRewardType.Collection].Id)
				.ToArray();
			
			
			FeedpostModel feedpost;
			// Priority order: a collection list post, then a server-provided pick game win post,
			// then a scatter post with the coin total.
			if (collections.Any())
			{
				feedpost = Feedpost.CollectionList(collections);
			} 
			else if (result.Result.Actions.TryGetFeedpostInfo(
				FeedpostEventType.PickGameWin, out var winFeedpost))
			{
				feedpost = winFeedpost;
			}
			else
			{
				var total = (long) result.State.GetTotalWin(PickGameRewardType.Coins);
				feedpost = Feedpost.Scatter(cityId, total);
			}

			return FeedpostSharing.ExecuteAsync(this, feedpost);
		}

		protected override async Task CompleteGameAsync(PickGameEndResult endResult, PickGameRoundCompletedResult lastResult)
		{
			// Only the first post-scatter collection reward whose options name the current city
			// counts. Rewards with null options fail the null-conditional comparison and are
			// excluded.
			var achievementReward = _rewardsRepository
				.Get(RewardEvent.POST_SCATTER, RewardType.Collection)
				.Where(r => r.Options?.CityId == UserSession.CityId)
				.FirstOrDefault();
			
			if (achievementReward != null)
			{
				await ShowCollectionCompleteAsync(achievementReward);
			}
			
			// The controller can stop while the completion screen is waiting; if it has, base
			// completion is skipped.
			if (IsControllerAlive)
			{
				await base.CompleteGameAsync(endResult, lastResult);
			}
		}
		
		private async Task ShowCollectionCompleteAsync(RewardModel achievementReward)
		{
			// The frame comes from the city's level 1 personal progressive rewards. If none of
			// them is an item image, the screen gets a null frame.
			var achievementFrameReward = _cityFacade
				.GetCityLevelRewards(1, RewardCategories.PersonalProgressive)
				.FirstOrDefault(r => r.Type == RewardType.COLLECTION_ITEM_IMAGE);

			AbstractNode achievementFrame = null;
			if (achievementFrameReward != null)
			{
				var path = $"dynamic/features/frames/{achievementFrameReward.ItemId}/frame.object";
				var frameNode = new RemoteResourceNode<ICollectionItemView>(Canvas.Game, _remoteResourceLoader);
				// A zero frame size leaves the node's default bounds.
				if (!View.FrameSize.IsValueZero())
				{
					frameNode.BoundingRect = new Rectangle(View.FrameSize);
				}
				frameNode.Path = path;
				achievementFrame = frameNode;
			}

			// The bool result is ignored, so the screen receives the out value even when no reward
			// was found.
			_collectionProgressRepository.TryGetCollectionReward(out var collectionReward);
			View.ShowCollectionCompleteScreen(collectionReward, achievementFrame, true);

			// Waits for one click of the complete-collect button. The handler is detached through
			// the second delegate, and StopToken ends the wait.
			var endResult = await TaskUtils.OperationResultFromEvent<PickGameEndResult>(
				a => View.CompleteCollectButtonClicked += a,
				a => View.CompleteCollectButtonClicked -= a,
				StopToken);

			// A null or incomplete result, or a stopped controller, ends here without sharing.
			if (!(endResult?.IsCompleted ?? false) || !IsControllerAlive)
			{
				return;
			}

			// Only CollectAndShare posts the achievement, keyed by the reward's item id.
			if (endResult.Result == PickGameEndResult.CollectAndShare)
			{
				await FeedpostSharing.ExecuteAsync(this, Feedpost.Achievement(achievementReward.ItemId));
			}
		}
	}
}
