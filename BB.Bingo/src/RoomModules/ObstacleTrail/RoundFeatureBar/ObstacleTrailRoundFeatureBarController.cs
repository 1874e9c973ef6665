/*
 * Shows an obstacle-trail bar in the top rank panel while the controller is started. On each good
 * bingo, it plays a win animation on the card that scored and flies an item from that animation
 * into the bar, bumping a counter. OnInitialize reads the mode index and registers a priority
 * item. OnStart subscribes to good-bingo calls and then builds the bar asynchronously; OnStop
 * unsubscribes and tears the bar down, and OnDispose unregisters the priority item. After each
 * await the code checks cancellation and IsControllerDead, and disposes any view that finished
 * loading too late.
 */
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Layout;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar
{
	internal class ObstacleTrailRoundFeatureBarController : ControllerBase
	{
		internal class Parameters
		{
			public readonly IReadOnlyCollection<IBingoCard> Cards;

			public Parameters(IReadOnlyCollection<IBingoCard> cards)
			{
				Cards = cards;
			}
		}

		private readonly Parameters _parameters;
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly IBingoRoomPriorityService _priorityService;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
		private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
		private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
		private readonly IItemFlyAnimator _flyAnimator;
		private readonly IObstacleTrailInfoProvider _obstacleTrailInfoProvider;
		/// <summary>
		/// Registered in OnInitialize and released in OnDispose. A good bingo is animated only
		/// while this item holds top priority.
		/// </summary>
		private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;
		/// <summary>
		/// Null until ShowBarAsync finishes and again after HideBar. IsWidgetActive tests it, so
		/// the fly animation is skipped whenever the bar is absent.
		/// </summary>
		private IObstacleTrailRoundFeatureBarView _barView;
		private RankPanelItemModel _barItemModel;
		/// <summary>
		/// Read once from the selected mode at initialization and passed to every view the factory
		/// creates, so the bar, win animation and flying item share one mode.
		/// </summary>
		private int _modeIndex;
		/// <summary>
		/// Counts items delivered to the bar and is never reset here. The fly animation's callback
		/// increments it before display, so the first flight shows 1 and the second shows 2.
		/// </summary>
		private int _itemCounter;

		public ObstacleTrailRoundFeatureBarController(
			Parameters parameters,
			IBffModuleInfoProvider bffModuleInfoProvider,
			IBingoRoomPriorityService priorityService,
			BingoEventAggregator bingoEventAggregator,
			IObstacleTrailViewsFactory obstacleTrailViewsFactory,
			ITopRankAddingItemStrategy topRankAddingItemStrategy,
			IBingoRoomLayoutView bingoRoomLayoutView,
			IItemFlyAnimator flyAnimator,
			IObstacleTrailInfoProvider obstacleTrailInfoProvider
		)
		{
			_parameters = parameters;
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_priorityService = priorityService;
			_bingoEventAggregator = bingoEventAggregator;
			_obstacleTrailViewsFactory = obstacleTrailViewsFactory;
			_topRankAddingItemStrategy = topRankAddingItemStrategy;
			_bingoRoomLayoutView = bingoRoomLayoutView;
			_flyAnimator = flyAnimator;
			_obstacleTrailInfoProvider = obstacleTrailInfoProvider;
		}

		private bool IsWidgetActive => _barView != null;

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_modeIndex = _bffModuleInfoProvider.SelectedModeIndex;
			// Claims the good-bingo animation slot under the ObstacleTrail priority;
			// OnGoodBingoCalled later asks IsTopPriority before doing anything.
			_goodBingoAnimationPriorityItem = _priorityService.RegisterItemFor<GoodBingoAnimationPriority>
			(
				"GoodBingoAnimation",
				GoodBingoAnimationPriority.ObstacleTrail,
				true
			);
		}

		/// <summary>
		/// Being async void, OnStart returns before the bar exists. A good bingo that arrives
		/// earlier still plays its card animation, but skips the flight because IsWidgetActive is
		/// false.
		/// </summary>
		protected override async void OnStart()
		{
			_bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
			await ShowBarAsync();
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
			// The bar may still be loading when the controller stops, and HideBar dereferences
			// _barView, so it runs only once the view exists.
			if (IsWidgetActive)
			{
				HideBar();
			}
		}

		protected override void OnDispose()
		{
			_priorityService.UnregisterItem(_goodBingoAnimationPriorityItem);
		}

		private async Task ShowBarAsync()
		{
			var operationResult = await _obstacleTrailViewsFactory.CreateRoundFeatureBarViewAsync(StopToken);
			// If loading was cancelled or the controller died meanwhile, a view that did finish is
			// disposed rather than kept, and nothing is added to the layout.
			if (operationResult.IsCancelled || IsControllerDead)
			{
				operationResult.DisposeIfCompleted();
				return;
			}
			_barView = operationResult.Result;
			_barView.SetMode(_modeIndex);
			// Wraps the view as a room-module item so the top-rank layout strategy can place it
			// now and remove the same model in HideBar.
			_barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
			_topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
		}

		private async void HideBar()
		{
			// The item is removed from the layout before its view is disposed. The fields are then
			// cleared so IsWidgetActive turns false, and the rank view is asked to show its top
			// places.
			_topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
			_barView.Dispose();
			_barView = null;
			_barItemModel = null;
			await _bingoRoomLayoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
		}

		private async void OnGoodBingoCalled(Room.Common.Communication.Models.BingoCallResultDataModel resultDataModel)
		{
			// When another registrant holds higher priority for the good-bingo animation, this
			// call does nothing at all.
			if (!_priorityService.IsTopPriority(_goodBingoAnimationPriorityItem))
			{
				return;
			}
			var operationResult = await _obstacleTrailViewsFactory.CreateBingoAnimationViewAsync(_modeIndex, StopToken);
			if (operationResult.IsCancelled || IsControllerDead)
			{
				operationResult.DisposeIfCompleted();
				return;
			}
			var winAnimationView = operationResult.Result;
			// Matches the card by the id in the call result; First throws if no card in the
			// parameters has that id.
			var usedCard = _parameters.Cards.First(c => c.Id == resultDataModel.cardId);
			usedCard.View.BingoPlaceholder.AddChild(winAnimationView);
			// The win animation and the flight run concurrently, and the flight itself waits for
			// the animation's BingoShown event before it launches.
			await Task.WhenAll
			(
				winAnimationView.PlayAsync(StopToken),
				ShowBingoItemFlyAnimationAsync(winAnimationView)
			);
		}

		private async Task ShowBingoItemFlyAnimationAsync(IObstacleTrailBingoAnimationView bingoAnimationView)
		{
			if (IsWidgetActive)
			{
				var operationResult = await _obstacleTrailViewsFactory.CreateRoundFeatureBarItemViewAsync(_modeIndex, StopToken);
				if (operationResult.IsCancelled || IsControllerDead)
				{
					operationResult.DisposeIfCompleted();
					return;
				}
				// using disposes the flying item view once the flight finishes or the method
				// leaves early.
				using var itemView = operationResult.Result;
				// Holds the flight until the win animation raises BingoShown, attaching and
				// detaching the handler through the given delegates, and honours StopToken while
				// waiting.
				await Core.Utils.TaskUtils.FromEventSafe<System.Action>
				(
					(a) => bingoAnimationView.BingoShown += a,
					(a) => bingoAnimationView.BingoShown -= a,
					StopToken
				);
				
				// Checked again because the controller may have stopped while the method was
				// waiting for the event.
				if (IsControllerDead)
				{
					return;
				}
				// Flies from the animation's start placeholder to the bar's target point over the
				// configured duration in milliseconds; the callback increments the counter and
				// shows it on the bar.
				var flyAnimationParameters = new ItemFlyAnimationParameters
				(
					bingoAnimationView.GetStartWorldPosition(),
					_barView.GetTargetWorldPosition(),
					_obstacleTrailInfoProvider.Config.FlightBingoItemDurationMs,
					Monosyne.Vector2D.One,
					() => _barView.ShowUpdateCounter(++_itemCounter)
				);
				await _flyAnimator.PlayFlyAnimationAsync
				(
					_bingoRoomLayoutView.OverRoomPlaceholder,
					itemView,
					flyAnimationParameters,
					StopToken
				);
			}
		}
	}
}
