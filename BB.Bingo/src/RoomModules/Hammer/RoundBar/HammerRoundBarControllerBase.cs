/*
 * Drives the hammer round bar. Daubed cells with the Hammer or HammerSuper collect mode are
 * queued, and once the bar view sits in the top rank layout each one flies either to the next
 * indicator slot or, after all DragonSize indicators are filled, into a progress bar. That bar
 * runs from DragonMinFlameSize to a promo-dependent maximum. Values are counted when a cell is
 * picked but applied only after its flight lands, so flights overlap. Subclasses use the show and
 * hide hooks to hide and restore the top rank places around the bar.
 */
using BB.Bingo.Common;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
	using BB.Bingo.RoomModules.Hammer.Common;
	using BB.Bingo.RoomModules.Hammer.Common.Communication;
	using BB.Bingo.RoomModules.Hammer.Common.Models;
	using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
	using BB.Bingo.RoomModules.RoundEvents.Promo.Common;

	using System.Linq;
	using System.Threading;

	internal abstract class HammerRoundBarControllerBase<TView> : ControllerBase
		where TView : class, IHammerRoundBarView
	{
		const string BarFillingSoundId = "sound_filling_up";

		private readonly HammerInfoModel _hammerInfo;
		private readonly HammerRoundModel _roundModel;

		private readonly IHammerViewsFactory _hammerViewsFactory;
		private readonly IBingoRoomLayoutView _layoutView;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly IBingoRoomPromosService _cityPromoService;

		private readonly IBingoSoundPlayer _hammerSoundPlayer;

		private readonly IHammerAnimator _hammerAnimator;
		private readonly IHammerCommunicationService _hammerCommunicationService;

		private readonly Func<IRoundPromoBadgeViewPresenter> _promoTimerViewPresenterFactory;

		/// <summary>
		/// Cells daubed before the bar is shown wait here until ShowBarAsync drains them; once the
		/// bar is shown, each new cell is drained as soon as it arrives.
		/// </summary>
		private readonly Queue<ICardCell> _picked = new Queue<ICardCell>();

		private RankPanelItemModel _barItemModel;
		private IRoundPromoBadgeViewPresenter _promoTimerViewPresenter;

		/// <summary>
		/// True while FillProgressByMovedAsync runs its loop, so a second call returns at once and
		/// the running loop picks up the newly moved value instead.
		/// </summary>
		private bool _updating;

		/// <summary>
		/// _progress is what the bar shows, _collectedIndicators the highest filled indicator,
		/// _movedValue the summed values of landed flights, _collectedValue the summed values of
		/// all picked cells, landed or not.
		/// </summary>
		private int _progress;
		private int _collectedIndicators;
		private int _movedValue;
		private int _collectedValue;
		private int _maxProgress;
		private int _minProgress;

		protected HammerRoundBarControllerBase(
			IHammerInfoProvider hammerModuleInfoProvider,
			IHammerViewsFactory hammerViewsFactory,
			IBingoRoomLayoutView layoutView,
			BingoEventAggregator bingoEventAggregator,
			Func<IHammerAnimator> hammerAnimatorFactory,
			Func<IRoundPromoBadgeViewPresenter> promoTimerViewPresenterFactory,
			IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
			IBingoRoomPromosService cityPromoService,
			IHammerCommunicationService hammerCommunicationService)

		{
			_hammerViewsFactory = hammerViewsFactory;
			_layoutView = layoutView;
			_bingoEventAggregator = bingoEventAggregator;
			_promoTimerViewPresenterFactory = promoTimerViewPresenterFactory;
			_cityPromoService = cityPromoService;

			_hammerInfo = hammerModuleInfoProvider.InfoModel;
			_roundModel = hammerModuleInfoProvider.RoundModel;

			_hammerSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Hammer);
			_hammerAnimator = hammerAnimatorFactory.Invoke();
			_hammerCommunicationService = hammerCommunicationService;
		}

		public override bool HasFastInitialization => true;

		protected TView BarView => (TView)_barItemModel.View;

		private bool BarShown => _barItemModel != null;
		private bool IndicatorsFull => _collectedIndicators >= _hammerInfo.DragonSize;
		private bool ProgressBarFull => _progress >= _maxProgress;
		/// <summary>
		/// Moved value beyond what filled the indicators spills into progress: with DragonSize 5
		/// and _movedValue 7, CollectedItems is 2, and with a minimum of 2, CollectedProgress is 4.
		/// </summary>
		private int CollectedItems => _movedValue - _collectedIndicators;
		private int CollectedProgress => CollectedItems + _minProgress;

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			// The HammerLevel promo swaps in a different maximum; the range is fixed here and
			// handed to the bar view when it is created.
			_maxProgress = _cityPromoService.IsPromoActive(PromoType.HammerLevel)
				? _hammerInfo.DragonMaxFlameSizePromo
				: _hammerInfo.DragonMaxFlameSize;
			_minProgress = _hammerInfo.DragonMinFlameSize;
			_progress = _minProgress;

			// The round's hammer data gives the super items' value (RoundProgressModel), cleared on dispose.
			_hammerCommunicationService.HammerRoundStarted.SubscribeWithReplay(OnHammerRoundStarted);
			_hammerCommunicationService.SubscribeOnMessages();

			// Subscribed before the bar exists; cells arriving in the meantime only queue, because
			// BarShown stays false until ShowBarAsync adds the bar.
			_bingoEventAggregator.Room.ValidDaubProcessed.SubscribeWithReplay(OnValidDaubProcessed);
			await ShowBarAsync();
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Room.ValidDaubProcessed.Unsubscribe(OnValidDaubProcessed);
			_hammerCommunicationService.UnsubscribeFromMessages();
			_hammerCommunicationService.HammerRoundStarted.Unsubscribe(OnHammerRoundStarted);
			// The bar is missing if ShowBarAsync was cancelled or is still pending, so it is
			// hidden only when one was added.
			if (BarShown) HideBar();
		}

		protected override void OnDispose()
		{
			_picked.Clear();

			// Drops the round progress data set by OnHammerRoundStarted.
			_roundModel.RoundProgressModel = null;
			_hammerAnimator.Dispose();
		}

		protected virtual Task OnBarShowingAsync() => Task.CompletedTask;

		/// <summary>
		/// Runs once the bar is in the layout; a new promo badge presenter is made for each showing
		/// and disposed in OnBarHiddingAsync.
		/// </summary>
		protected virtual async Task OnBarShowedAsync()
		{
			_promoTimerViewPresenter = _promoTimerViewPresenterFactory();
			await _promoTimerViewPresenter.PresentAtAsync(BarView, StopToken);
		}

		protected virtual void OnBarHid()
		{
		}

		protected virtual Task OnBarHiddingAsync()
		{
			_promoTimerViewPresenter.Dispose();
			_promoTimerViewPresenter = null;

			return Task.CompletedTask;
		}

		private void OnHammerRoundStarted(HammerRoundProgressModel model) => _roundModel.RoundProgressModel = model;

		private void OnValidDaubProcessed(ICardCell cell)
		{
			// Cells with neither hammer collect mode are ignored.
			if (!cell.WithCollectedMode(BingoModifiers.Hammer) && !cell.WithCollectedMode(BingoModifiers.HammerSuper))
				return;
			_picked.Enqueue(cell);
			if (BarShown) AccruePicked();
		}

		/// <summary>
		/// Each collection is started without being awaited, so several flights run at the same
		/// time.
		/// </summary>
		private void AccruePicked()
		{
			while (_picked.Count > 0)
			{
				var pickedCell = _picked.Dequeue();
				CollectItemAsync(pickedCell, StopToken).AvoidUnobserved();
			}
		}

		private async Task CollectItemAsync(ICardCell cell, CancellationToken token)
		{
			// Super items take their value from the round's hammer data received through
			// HammerRoundStarted, regular ones from the info model.
			var itemValue = cell.WithCollectedMode(BingoModifiers.HammerSuper)
				? _roundModel.RoundProgressModel.bingo_hammer_data.superItemValue
				: _hammerInfo.RegularItemValue;
			// Counted before the flight, so cells picked in quick succession aim at successive
			// indicators: two value-1 cells with nothing collected fly to indicators 1 and 2 at
			// once.
			_collectedValue += itemValue;
			// Once the indicators are full, items fly to the progress target and add their value
			// only after landing.
			if (IndicatorsFull)
			{
				await MoveItemToProgressAsync(cell, token);
				_hammerSoundPlayer.PlaySound("sound_progress");
				_movedValue += itemValue;
			}
			else
			{
				// Capped at DragonSize: with DragonSize 5 and _collectedValue 7 the item aims at
				// indicator 5, and its extra value later goes to progress.
				var indicatorIndex = Math.Min(_hammerInfo.DragonSize, _collectedValue);
				await MoveItemToIndicatorAsync(indicatorIndex, cell, token);
				_movedValue += itemValue;
				// Indicators are never unfilled, so a flight that lands after one with a higher
				// index fills nothing.
				FillIndicatorsByMoved(indicatorIndex);
				if (token.IsCancellationRequested)
					return;
				// The first item that fills the last indicator switches the bar to progress mode;
				// ProgressActivated stops later items from doing it again.
				if (_collectedIndicators >= _hammerInfo.DragonSize && !BarView.ProgressActivated)
				{
					_hammerSoundPlayer.PlaySound("sound_mode_transition");
					await BarView.ToProgressModeAsync();
				}
			}

			if (token.IsCancellationRequested)
				return;

			// Both branches end here, so overflow from the last indicator and items flown to
			// progress both advance the bar.
			if (IndicatorsFull)
				await FillProgressByMovedAsync();
		}

		private async Task ShowBarAsync()
		{
			// The view receives the progress range and indicator count fixed in OnStart.
			var result = await _hammerViewsFactory.CreateRoundBarViewAsync<TView>(_maxProgress, _minProgress,
				_hammerInfo.DragonSize, StopToken);
			if (result.IsCancelled)
				return;
			var barView = result.Result;

			await OnBarShowingAsync();

			// The controller may have stopped during the awaits; the new view is then disposed
			// instead of being added.
			if (!IsControllerAlive)
			{
				barView.Dispose();
				return;
			}

			_barItemModel = new RankPanelItemModel(barView, TopRankPanelPriority.RoomModuleItem);
			// Failing to add the bar to the top layout is raised as a BingoGameException.
			if (!_layoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel))
				throw new BingoGameException("Can't add hammer bar item to top list layout!");
			// Drains the cells queued while the bar was being created.
			AccruePicked();
			await OnBarShowedAsync();
		}

		private void HideBar()
		{
			// The promo presenter is disposed first; the view is then removed and disposed, and
			// clearing _barItemModel makes BarShown false.
			OnBarHiddingAsync();
			if (!_layoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
				throw new BingoGameException("Can't remove hammer bar item from top list layout!");
			_barItemModel.View.Dispose();
			_barItemModel = null;
			OnBarHid();
		}

		private Task MoveItemToIndicatorAsync(int index, ICardCell cell, CancellationToken token)
		{
			var toPoint = BarView.GetIndicatorTargetWorldPosition(index);
			return MoveItemAsync(cell, toPoint, token);
		}

		private async Task MoveItemToProgressAsync(ICardCell cell, CancellationToken token)
		{
			var toPoint = BarView.ProgressTargetWorldPosition;
			await MoveItemAsync(cell, toPoint, token);
			BarView.PlayTargetAnimation();
			_hammerSoundPlayer.PlaySound(BarFillingSoundId, allowDuplicates: true);
		}

		/// <summary>
		/// Super items use their own flight animation; both kinds fly over the room placeholder
		/// from the cell's current world position.
		/// </summary>
		private Task MoveItemAsync(ICardCell cell, Vector2D toPoint, CancellationToken token)
		{
			var fromPoint = cell.View.WorldPosition;

			return !cell.WithCollectedMode(BingoModifiers.HammerSuper)
				? _hammerAnimator.PlayMoveItemToProgressBarAnimationAsync(fromPoint, toPoint, _layoutView.OverRoomPlaceholder, token)
				: _hammerAnimator.PlayMoveSuperItemToProgressBarAnimationAsync(fromPoint, toPoint, _layoutView.OverRoomPlaceholder, token);
		}

		/// <summary>
		/// Example: with _collectedIndicators 2 and index 4, indicators 3 and 4 are filled and the
		/// count becomes 4; index 1 fills nothing and leaves 2.
		/// </summary>
		private void FillIndicatorsByMoved(int index)
		{
			for (var i = _collectedIndicators + 1; i <= index; i++)
				BarView.FillIndicator(i);
			_collectedIndicators = Math.Max(_collectedIndicators, index);
		}

		/// <summary>
		/// Animates _progress toward CollectedProgress, capped at _maxProgress. With min 2 and max
		/// 10, an overflow making CollectedProgress 4 animates 2→4; if another item lands meanwhile
		/// and raises it to 5, the loop runs again for 4→5. Reaching 10 plays the completed
		/// animation and ends the loop, and later calls return at once.
		/// </summary>
		private async Task FillProgressByMovedAsync()
		{
			if (ProgressBarFull || _updating)
				return;
			_updating = true;

			await BarView.ShowProgressIncreasingAnimationAsync();
			do
			{
				var toProgress = Math.Min(CollectedProgress, _maxProgress);
				await BarView.SetProgressAnimatedAsync(_progress, toProgress);
				_progress = toProgress;
				if (ProgressBarFull)
					await BarView.ShowProgressCompletedAnimationAsync();
			} while (_progress < CollectedProgress && !ProgressBarFull);

			_updating = false;
		}
	}

	/// <summary>
	/// Mobile variant: pressing the bar toggles it between collapsed and expanded, and the top rank
	/// places are hidden while it is expanded and shown again while it is collapsed or hidden.
	/// </summary>
	internal class HammerRoundBarControllerMobile : HammerRoundBarControllerBase<IHammerRoundBarViewMobile>
	{
		private readonly IBingoRoomLayoutView _layoutView;
		private readonly IBingoSoundPlayer _soundPlayer;

		public HammerRoundBarControllerMobile(IHammerInfoProvider hammerModuleInfoProvider, IHammerViewsFactory hammerViewsFactory, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator, Func<IHammerAnimator> hammerAnimatorFactory, Func<IRoundPromoBadgeViewPresenter> promosTimerViewPresenterFactory, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider, IBingoRoomPromosService cityPromoService, IHammerCommunicationService hammerCommunicationService) : base(hammerModuleInfoProvider, hammerViewsFactory, layoutView, bingoEventAggregator, hammerAnimatorFactory, promosTimerViewPresenterFactory, modsSoundPlayerProvider, cityPromoService, hammerCommunicationService)
		{
			_soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Hammer);
			_layoutView = layoutView;
		}

		/// <summary>
		/// Press handling is attached only once the bar is in the layout and detached when it
		/// hides.
		/// </summary>
		protected override async Task OnBarShowedAsync()
		{
			await base.OnBarShowedAsync();
			BarView.Pressed += OnBarPressed;
		}

		protected override async Task OnBarHiddingAsync()
		{
			await base.OnBarHiddingAsync();
			BarView.Pressed -= OnBarPressed;
			// Restores the top places the bar may have hidden while expanded.
			await ShowRankTopPlacesAsync();
		}

		/// <summary>
		/// Expanding hides the top places while uncollapsing, and collapsing shows them while
		/// collapsing; each pair runs at the same time.
		/// </summary>
		private async void OnBarPressed()
		{
			if (BarView.Collapsed)
			{
				_soundPlayer.PlaySound("sound_show_panel");
				await Task.WhenAll(
					HideRankTopPlacesAsync(),
					BarView.UncollapseAsync());
			}
			else
			{
				_soundPlayer.PlaySound("sound_hide_panel");
				await Task.WhenAll(
					ShowRankTopPlacesAsync(),
					BarView.CollapseAsync());
			}
		}

		private async Task HideRankTopPlacesAsync()
		{
			var presenter = _layoutView.GetView<IRankView>().TopLayoutPresenter;
			// Only TopRankPlaceItem entries that are rank item views are hidden, so the hammer bar
			// stays in place.
			var items = presenter.LayoutItems
				.Where(p => p.Priority == TopRankPanelPriority.TopRankPlaceItem)
				.Select(p => p.View)
				.OfType<IRankItemView>()
				.ToArray();
			// Hidden one at a time from last to first, each made invisible after its hide
			// animation; ShowRankTopPlacesAsync brings them back first to last.
			for (var i = items.Length - 1; i >= 0; i--)
			{
				var item = items[i];
				await item.HideAsync();
				item.Content.Visible = false;
			}
		}

		private async Task ShowRankTopPlacesAsync()
		{
			var items = _layoutView.GetView<IRankView>().TopPlaceItems;
			for (var i = 0; i < items.Count; i++)
			{
				var item = items[i];
				await item.ShowAsync();
				item.Content.Visible = true;
			}
		}
	}

	/// <summary>
	/// Desktop variant without collapsing: the top layout items are hidden before the bar is added
	/// and shown again after it is removed.
	/// </summary>
	internal class HammerRoundBarControllerNotMobile : HammerRoundBarControllerBase<IHammerRoundBarView>
	{
		private readonly IBingoRoomLayoutView _layoutView;

		public HammerRoundBarControllerNotMobile(IHammerInfoProvider hammerModuleInfoProvider, IHammerViewsFactory hammerViewsFactory, IBingoRoomLayoutView layoutView, BingoEventAggregator bingoEventAggregator, Func<IHammerAnimator> hammerAnimatorFactory, Func<IRoundPromoBadgeViewPresenter> promoTimerViewPresenterFactory, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider, IBingoRoomPromosService cityPromoService, IHammerCommunicationService hammerCommunicationService) : base(hammerModuleInfoProvider, hammerViewsFactory, layoutView, bingoEventAggregator, hammerAnimatorFactory, promoTimerViewPresenterFactory, modsSoundPlayerProvider, cityPromoService, hammerCommunicationService)
		{
			_layoutView = layoutView;
		}

		protected override async Task OnBarShowingAsync()
		{
			await base.OnBarShowingAsync();
			// Skips hiding when the controller stopped during the base hook; ShowBarAsync then
			// disposes the view.
			if (!IsControllerAlive)
				return;
			await HideRankTopPlacesAsync();
		}

		protected override void OnBarHid()
		{
			// Shows all top layout items again once the bar is gone.
			ShowRankTopPlaces();
			base.OnBarHid();
		}

		private void ShowRankTopPlaces()
		{
			_layoutView.GetView<IRankView>()
				.GetTopLayoutItems()
				.ForEach(p => p.Show());
		}

		private async Task HideRankTopPlacesAsync()
		{
			var items = _layoutView.GetView<IRankView>().GetTopLayoutItems();
			for (var i = items.Count - 1; i >= 0; i--)
				await items[i].HideAsync();
		}
	}
}
