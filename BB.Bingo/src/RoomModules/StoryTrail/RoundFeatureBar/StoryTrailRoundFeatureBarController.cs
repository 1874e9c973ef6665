/*
 * Shows a StoryTrail feature bar in the room's top rank panel from start to stop, and flies a
 * bingo animation into it each time a good bingo is called. OnInitialize reads the current mode
 * index and registers a GoodBingoAnimation priority item. OnStart creates the bar view
 * asynchronously, adds it to the layout, and only then subscribes to GoodBingoCalled. OnStop
 * removes the bar, restores the rank top places and unsubscribes, and OnDispose unregisters the
 * priority item. The bar view, the mode index and a running bingo count are shared between the bar
 * path and the animation path.
 */
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar
{
	internal class StoryTrailRoundFeatureBarController : ControllerBase
	{
		internal class Parameters
		{
			public readonly IReadOnlyCollection<IBingoCard> Cards;


			public Parameters( IReadOnlyCollection<IBingoCard> cards )
			{
				Cards = cards;
			}
		}


		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly IStoryTrailViewsFactory _viewsFactory;
		private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
		private readonly IBingoRoomLayoutView _layoutView;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly StoryTrailConfig _config;
		private readonly IStoryTrailAnimator _storyTrailAnimator;
		private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
		private readonly IReadOnlyCollection<IBingoCard> _cards;

		private IStoryTrailRoundFeatureBarView _barView;
		private RankPanelItemModel _barItemModel;

		/// <summary>
		/// Read once in OnInitialize and never refreshed; the same index goes to both the animation
		/// view factory and the animator so that they match.
		/// </summary>
		private int _currentMode;

		/// <summary>
		/// Incremented only after the animation view has loaded and the controller is still alive,
		/// so a bingo that is skipped or cancelled does not advance it.
		/// </summary>
		private int _wonBingoCount;
		private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoAnimationPriorityItem;


		public StoryTrailRoundFeatureBarController( Parameters parameters, IBffModuleInfoProvider bffModuleInfoProvider,
			ITopRankAddingItemStrategy topRankAddingItemStrategy, IStoryTrailViewsFactory viewsFactory,
			IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator,
			IStoryTrailInfoProvider storyTrailInfoProvider, IStoryTrailAnimator storyTrailAnimator,
			IBingoRoomPriorityService bingoRoomPriorityService )
		{
			_cards = parameters.Cards;
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_viewsFactory = viewsFactory;
			_topRankAddingItemStrategy = topRankAddingItemStrategy;
			_layoutView = layoutView;
			_bingoEventAggregator = bingoEventAggregator;
			_storyTrailAnimator = storyTrailAnimator;
			_bingoRoomPriorityService = bingoRoomPriorityService;
			_config = storyTrailInfoProvider.Config;
		}


		public override bool HasFastInitialization => true;

		private bool IsBarViewCreated => _barView != null;


		protected override void OnInitialize()
		{
			_currentMode = _bffModuleInfoProvider.GetCurrentModeIndex();
			// Paired with UnregisterItem in OnDispose; OnGoodBingoCalled checks IsTopPriority on
			// this item before it plays anything.
			_goodBingoAnimationPriorityItem =
				_bingoRoomPriorityService.RegisterItemFor<GoodBingoAnimationPriority>( "GoodBingoAnimation",
					GoodBingoAnimationPriority.StoryTrail, true );
		}


		protected override async void OnStart()
		{
			await ShowBarAsync();

			// If the controller died while the bar was loading, it returns here and never
			// subscribes.
			if( IsControllerDead )
				return;

			// Subscribed only once the bar exists, because the handler passes _barView to the
			// animator as the fly target.
			_bingoEventAggregator.Service.GoodBingoCalled.Subscribe( OnGoodBingoCalled );
		}


		protected override void OnStop()
		{
			// If no bar view was ever assigned, nothing was added to the layout and no
			// subscription was made, so hiding and unsubscribing are both skipped.
			if( !IsBarViewCreated )
				return;

			// HideBar is async void, so the rank restore it awaits is not awaited here and the
			// unsubscribe runs immediately.
			HideBar();
			_bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe( OnGoodBingoCalled );
		}


		protected override void OnDispose()
		{
			_bingoRoomPriorityService.UnregisterItem( _goodBingoAnimationPriorityItem );
		}


		private async void OnGoodBingoCalled( BingoCallResultDataModel model )
		{
			// When another GoodBingoAnimation item outranks StoryTrail, it returns before any view
			// is created, and _wonBingoCount is left unchanged.
			if( !_bingoRoomPriorityService.IsTopPriority( _goodBingoAnimationPriorityItem ) )
				return;

			var watchAnimViewResult = await _viewsFactory.CreateBingoAnimationViewAsync( _currentMode, StopToken );
			if( watchAnimViewResult.IsCancelled )
				return;

			var watchAnimView = watchAnimViewResult.Result;
			// The view can finish loading after the controller has stopped; nothing else owns it
			// then, so it is disposed here.
			if( IsControllerDead )
			{
				watchAnimView.Dispose();
				return;
			}

			_wonBingoCount++;

			// A local copy gives each animation its own number. For example, two bingos in quick
			// succession pass 1 and 2, even if the second call increments the field before the
			// first animation reads it.
			int wonBingoCount = _wonBingoCount;
			// First throws InvalidOperationException if no card in _cards has the called card id.
			var cardModel = _cards.First( x => x.Id == model.cardId );

			// The card's view is the start point, the bar is the target, and
			// RoundItemFlyBarDurationMs sets the fly time; the animation is drawn over the room in
			// OverRoomPlaceholder and stops with StopToken.
			await _storyTrailAnimator.ShowBingoAnimationAsync( cardModel.View, watchAnimView, _barView, _currentMode,
				wonBingoCount, _config.RoundItemFlyBarDurationMs, _layoutView.OverRoomPlaceholder, StopToken );
		}


		private async Task ShowBarAsync()
		{
			var creteViewResult = await _viewsFactory.CreateRoundFeatureBarViewAsync( StopToken );
			if( creteViewResult.IsCancelled )
				return;

			_barView = creteViewResult.Result;
			if( IsControllerDead )
			{
				_barView.Dispose();
				return;
			}

			// Wrapped with RoomModuleItem priority so the top rank strategy positions the bar
			// among the other rank panel items.
			_barItemModel = new RankPanelItemModel( _barView, TopRankPanelPriority.RoomModuleItem );
			_topRankAddingItemStrategy.AddItemToLayout( _barItemModel );
		}

		private async void HideBar()
		{
			// Removal from the layout and disposal happen synchronously, before the await, so the
			// bar is gone by the time OnStop unsubscribes.
			_topRankAddingItemStrategy.RemoveItemFromLayout( _barItemModel );
			_barView.DisposeIfNotNull();
			_barItemModel = null;

			// The rank top places are shown again only after the bar has been taken out of the
			// layout.
			await _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
		}
	}
}
