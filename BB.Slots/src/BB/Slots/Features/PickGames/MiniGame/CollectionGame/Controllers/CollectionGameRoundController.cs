/*
 * Runs one round of the collection mini game. On start the item panel is filled with the city's
 * collection; each collection pick uncovers its item and flags it as new if not yet collected. The
 * outro lists framed picked items with coin and credit totals. Picked ids build up in
 * _currentCollectionItems, which both the completion checks and the outro read. Restored picks go
 * through the same uncover path as live ones. OnInitialize must run before OnStart, since the
 * panel is created there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Views;
using BB.Slots.Features.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;
using BB.Utils;
using Core;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Controllers
{
	internal class CollectionGameRoundController : PickGameRoundController
	{
		protected readonly ICollectionGameRoundView CollectionRoundView;
		protected readonly Collection Collection;
		
		private readonly IRewardViewFactory _rewardViewFactory;
		private readonly IFramedCollectionItemViewFactory _framedCollectionItemViewFactory;

		private readonly ICityCollectionProgressDataRepository _collectionProgressRepository;

		private readonly List<int> _currentCollectionItems;
		private readonly PickGameInstructionPresenter _instruction;
		private CollectionGameItemsPanel _collectionItemsPanel;
		private bool _isFirstPick;

		public CollectionGameRoundController(
			PickGameRoundParams parameters,
			ISlotDataModelsHolder dataModelsHolder,
			IShowPopupCommand showPopupCommand,
			ISlotErrorHandler slotErrorHandler,
			IPickGameApi api,
			GameSession gameSession,
			ISlotUserSession slotSession,
			IRewardViewFactory rewardViewFactory,
			IFramedCollectionItemViewFactory framedCollectionItemViewFactory,
			ICityCollectionProgressDataRepository collectionProgressRepository) : 
			base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
		{
			// Indexes the session's collections by the session city id, so that city must have a
			// collection entry.
			Collection = gameSession.Collections[slotSession.CityId];
			_rewardViewFactory = rewardViewFactory;
			_framedCollectionItemViewFactory = framedCollectionItemViewFactory;
			_collectionProgressRepository = collectionProgressRepository;

			// The round view passed in must implement ICollectionGameRoundView, or this cast
			// throws.
			CollectionRoundView = (ICollectionGameRoundView) parameters.RoundView;
			_currentCollectionItems = new List<int>();
			_instruction = new PickGameInstructionPresenter(
				CollectionRoundView.Container.FramePulse,
				CollectionRoundView.Instruction);
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			_collectionItemsPanel = new CollectionGameItemsPanel(CollectionRoundView.CollectionItemsPanel, _rewardViewFactory);
			// Reset here so the first wait passes false to ShowInstruction and later waits pass
			// true.
			_isFirstPick = true;
		}

		protected override void OnStart()
		{
			_collectionItemsPanel.AssignCollection(Collection.Items);

			// A completed collection takes precedence over showing the completion reward.
			if (IsCollectionCompleted())
			{
				CollectionRoundView.SetCollectionComplete();
			}
			else if (_collectionProgressRepository.TryGetCollectionReward(out var reward))
			{
				CollectionRoundView.SetCompletionReward(reward);
			}
			
			base.OnStart();
		}

		protected override void RestoreRoundState()
		{
			// Replays only the current round's collection picks, so the panel and completion state
			// match before the base restoration runs.
			foreach (var pick in CurrentState.CurrentRoundPicks.Where(p => p.Action == PickAction.Collection))
			{
				if (pick.Rewards.TryGetValue(PickGameRewardType.Collection, out var rewardModel))
				{
					UncoverCollectionItem(rewardModel, true);
				}
			}
			
			base.RestoreRoundState();
		}

		protected override async Task<OperationResult<IPickButtonView>> WaitForPickAsync(IPickGameRoundView round)
		{
			_instruction.ShowInstruction(!_isFirstPick);
			var result = await base.WaitForPickAsync(round);
			// The flag flips and the instruction hides whatever the result of the wait.
			_isFirstPick = false;
			_instruction.HideInstruction();
			return result;
		}

		protected override Task AnimatePickAsync(IPickItemView item)
		{
			// The sound is chosen by pick action and starts before the base animation.
			CollectionRoundView.PlayItemSound(item.Model.Action);
			
			return base.AnimatePickAsync(item);
		}

		protected override Task SetAfterPickStateAsync(IPickItemView item)
		{
			if (item.Model.Action == PickAction.Collection)
			{
				if (item.Model.Rewards.TryGetValue(PickGameRewardType.Collection, out var reward))
				{
					UncoverCollectionItem(reward);
				}
			}
			
			return base.SetAfterPickStateAsync(item);
		}

		protected virtual void UncoverCollectionItem(PickRewardModel reward, bool isRestore = false)
		{
			var item = Collection.GetItemById(reward.Id);
			// Ids are appended without a duplicate check, so a repeated pick of one item counts
			// twice in the outro count and frames.
			_currentCollectionItems.Add(item.Id);
			_collectionItemsPanel.UncoverItems(new []{item.Id});

			// An item already in the saved collection gets no new label.
			if (!item.IsCollected)
			{
				_collectionItemsPanel.ShowNewLabel(item);
			}

			if (IsCollectionCompleted())
			{
				CollectionRoundView.SetCollectionComplete();
			}
		}

		protected override async Task ShowOutroAsync()
		{
			foreach (var id in _currentCollectionItems)
			{
				// Items not yet in the saved collection get a frame marked as new.
				var isNew = Collection.GetItemById(id).IsCollected == false;
				var frame = _framedCollectionItemViewFactory.CreateCustom<ICollectionGameItemFrameView>(
					id, isNew, 
					SlotPackages.IndexedMiniGame, 
					"collection_frame.object", 
					Params.GameIndex);
				
				Canvas.AddOwnership(frame);
				
				CollectionRoundView.CollectionItemsStack.InsertItem(frame.Content);
			}

			// Only coins and credits are totalled; other reward types are left out of the outro.
			var totalWin = new Dictionary<PickGameRewardType, long>
			{
				{ PickGameRewardType.Coins, (long) CurrentState.GetTotalWin(PickGameRewardType.Coins) },
				{ PickGameRewardType.Credit, (long) CurrentState.GetTotalWin(PickGameRewardType.Credit) }
			};

			CollectionRoundView.SetOutroWin(totalWin, _currentCollectionItems.Count);
			
			await base.ShowOutroAsync();
		}

		protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model) => 
			new MiniGameItemView(button, _rewardViewFactory).WithModel(model);
		
		/// <summary>
		/// Sharing is offered in every collection round.
		/// </summary>
		protected override bool IsShareAvailable() => true;
		
		/// <summary>
		/// The collection is complete when every item is either already collected or picked this
		/// round. An empty collection counts as complete.
		/// </summary>
		private bool IsCollectionCompleted() =>
			Collection.Items.All(i => i.IsCollected || _currentCollectionItems.Contains(i.Id));
	}
}
