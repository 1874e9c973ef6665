/*
 * Plays a start animation that flies shadow copies of the room's bingo cards into place and tints
 * them. Puzzle cities get a puzzle variant and every other collection type gets the flag-style
 * one. The controller creates an animation view on initialize and attaches it to the room's
 * "cards_animations" node on start. It then loads one collection item view per card and runs a
 * Flow of badge highlighting, flying, badge hiding, applying and reset. Preview card views, with a
 * second set of item views, reach the animator once the preview-loaded event fires. A scroll
 * change before the animation ends cancels the flying step and resets the view, and stopping
 * detaches everything loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.ShadowCard.Common;
using BB.Bingo.RoomModules.ShadowCard.Cards.Views;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Logging;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.RoomModules.ShadowCard.Cards {
	internal class ShadowCardController : ControllerBase {
		/// <summary>
		/// Carries the cards to animate; the item view dictionaries below are keyed by index into
		/// this list.
		/// </summary>
		public class Parameters {
			public Parameters(IReadOnlyList<IBingoCard> cards) {
				Cards = cards;
			}

			public IReadOnlyList<IBingoCard> Cards { get; }
		}

		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ShadowCardController), LogCategory.Bingo);

		/// <summary>
		/// Fallback tint used when the city config's ShadowCardColor cannot be converted.
		/// </summary>
		private const int DefaultShadowCardHexColor = 0xF7A73C;

		private readonly Parameters _parameters;
		private readonly IUiFactory _uiFactory;
		private readonly IBingoSession _bingoSession;
		private readonly IColorConverter _colorConverter;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly IShadowCardAnimator _shadowCardAnimator;
		private readonly IScrollStatusService _scrollStatusService;
		private readonly IShadowCardViewsFactory _shadowCardViewsFactory;

		private readonly ContainerNode _cardsAnimationPlaceholder;

		private IShadowCardAnimView? _shadowCardAnimView;
		private IReadOnlyList<IPreviewCardView>? _previewCardViews;
		/// <summary>
		/// Item views for the main cards, keyed by card index rather than card Id; cards whose item
		/// failed to load leave gaps in the keys.
		/// </summary>
		private Dictionary<int, ICollectionItemView>? _collectionItemViews;
		/// <summary>
		/// Separate item views built when preview cards load, used only for tinting the preview
		/// cards.
		/// </summary>
		private Dictionary<int, ICollectionItemView>? _collectionItemViewsForPreviewCards;
		/// <summary>
		/// Linked to StopToken, so stopping the controller cancels it too, while a scroll change
		/// cancels it alone; only the flying steps receive its token.
		/// </summary>
		private CancellationTokenSource? _animCancellationTokenSource;
		/// <summary>
		/// Set when the start animation ends or a scroll cut it short, so the scroll handler resets
		/// the view at most once.
		/// </summary>
		private bool _isShadowCardsAdded;

		public ShadowCardController(
			Parameters parameters,
			IUiFactory uiFactory,
			IBingoRoomLayoutView bingoRoomLayoutView,
			IBingoSession bingoSession,
			IColorConverter colorConverter,
			BingoEventAggregator bingoEventAggregator,
			IShadowCardAnimator shadowCardAnimator,
			IScrollStatusService scrollStatusService,
			IShadowCardViewsFactory shadowCardViewsFactory
		) {
			_parameters = parameters;
			_uiFactory = uiFactory;
			_bingoSession = bingoSession;
			_colorConverter = colorConverter;
			_bingoEventAggregator = bingoEventAggregator;
			_shadowCardAnimator = shadowCardAnimator;
			_scrollStatusService = scrollStatusService;
			_shadowCardViewsFactory = shadowCardViewsFactory;

			_cardsAnimationPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("cards_animations");
		}

		protected override void OnInitialize() {
			// Created here so the view exists before OnStart attaches it; OnDispose disposes it.
			_shadowCardAnimView = _uiFactory.Create<IShadowCardAnimView>(true);
		}

		/// <summary>
		/// OnStart returns to its caller at its first await, so OnStop can run while loading is
		/// still pending; the IsControllerDead checks after each load handle that case.
		/// </summary>
		protected override async void OnStart() {
			_animCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

			_bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
			_bingoEventAggregator.Room.PreviewCardsLoaded.SubscribeWithReplay(OnPreviewCardsLoaded);
			_scrollStatusService.ScrollStatusChanged += OnScrollStatusChanged;

			_shadowCardAnimView!.Content.DrawOrder = int.MaxValue;
			_cardsAnimationPlaceholder.AddChild(_shadowCardAnimView);

			// Flags and the default branch take the same path; only Puzzle differs.
			switch (_bingoSession.City.CollectionType) {
				case CollectionType.Flags:
					await PlayShadowCardsAnimationAsync(_parameters.Cards);
					break;
				case CollectionType.Puzzle:
					await PlayShadowPuzzlesAnimationAsync(_parameters.Cards);
					break;
				// Any collection type other than Puzzle uses the flag-style tinting.
				default:
					await PlayShadowCardsAnimationAsync(_parameters.Cards);
					break;
			}

			// From here on, scroll changes no longer cancel or reset anything.
			_isShadowCardsAdded = true;
		}

		protected override void OnStop() {
			_bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
			_bingoEventAggregator.Room.PreviewCardsLoaded.Unsubscribe(OnPreviewCardsLoaded);
			_scrollStatusService.ScrollStatusChanged -= OnScrollStatusChanged;

			// The scroll handler was unsubscribed above, so nothing reads the token source after
			// it is cleared.
			_animCancellationTokenSource!.Dispose();
			_animCancellationTokenSource = null;

			_cardsAnimationPlaceholder.RemoveChild(_shadowCardAnimView!);

			// Either dictionary can still be null, for example when preview cards never loaded;
			// FreeCollectionItems skips null.
			FreeCollectionItems(_collectionItemViewsForPreviewCards);
			FreeCollectionItems(_collectionItemViews);
		}

		protected override void OnDispose() {
			_shadowCardAnimView!.Dispose();
		}

		private void OnGoodBingoCalled(
			BingoCallResultDataModel model
		) {
			// Matches on card Id; only puzzle cities hide the widget, since widgets are attached
			// only in the puzzle path.
			var card = _parameters.Cards.FirstOrDefault(c => c.Id == model.cardId);
			if (card != null && _bingoSession.City.CollectionType == CollectionType.Puzzle) {
				card.View.CollectionItemPreviewWidgetView.Hide();
			}
		}

		private async Task PlayShadowCardsAnimationAsync(IReadOnlyList<IBingoCard> cards) {
			// The controller may have stopped during the load, and OnStop would then have missed
			// these views, so they are freed here instead.
			_collectionItemViews = await LoadCollectionItemsAsync(cards);
			if (IsControllerDead) {
				FreeCollectionItems(_collectionItemViews);
				return;
			}

			// Falls back to the default hex color whenever the config value does not convert.
			var shadowColor = _colorConverter.TryConvertToColor(_bingoSession.City.Config.ShadowCardColor, out var parsedColor)
				? parsedColor
				: _colorConverter.ToColor(DefaultShadowCardHexColor);

			// Steps run in order; the preview-related fields are read when each lambda runs, so
			// they may still be null if preview cards have not loaded by then. Both applying tasks
			// are created in one lambda and so start together.
			await new Flow(StopToken, nameof(PlayShadowCardsAnimationAsync))
			          .WithVoid(() => HighlightNewCollectionItems(cards))
			          .WithTask(() => _shadowCardAnimator.ShowFlyingShadowCardsAsync(_shadowCardAnimView!,
				          cards,
				          _collectionItemViews,
				          _previewCardViews,
				          _animCancellationTokenSource!.Token))
			          .WithVoid(_shadowCardAnimView!.HideAllNewBadges)
			          .WithTasks(() => {
				          return new[] {
					          _shadowCardAnimator.ShowApplyingShadowCardsAsync(cards, _collectionItemViews, shadowColor, IsCollected, StopToken),
					          _shadowCardAnimator.ShowApplyingShadowCardsOnPreviewAsync(cards, _collectionItemViewsForPreviewCards, _previewCardViews, shadowColor, StopToken),
				          };
			          })
			          .WithVoid(_shadowCardAnimView.Default)
			          .Run();
		}

		private async Task PlayShadowPuzzlesAnimationAsync(IReadOnlyList<IBingoCard> cards) {
			// Widgets are attached before loading so they exist for the applying step and for
			// OnGoodBingoCalled to hide.
			SetCollectionItemsPreviewWidgets();
			
			_collectionItemViews = await LoadCollectionItemsAsync(cards);
			if (IsControllerDead) {
				FreeCollectionItems(_collectionItemViews);
				return;
			}

			await new Flow(StopToken, nameof(PlayShadowPuzzlesAnimationAsync))
			          .WithVoid(() => HighlightNewCollectionItems(cards))
			          .WithTask(() => _shadowCardAnimator.ShowFlyingShadowPuzzlesAsync(_shadowCardAnimView!,
				          cards,
				          _collectionItemViews,
				          _previewCardViews,
				          _animCancellationTokenSource!.Token))
			          .WithVoid(_shadowCardAnimView!.HideAllNewBadges)
			          .WithTask(() => _shadowCardAnimator.ShowApplyingShadowPuzzlesAsync(cards,
				          _collectionItemViews,
				          _previewCardViews,
				          IsCollected,
				          StopToken))
			          .WithVoid(_shadowCardAnimView.Default)
			          .Run();
		}

		/// <summary>
		/// Loads one card at a time; a failed lookup is logged and skipped, so three cards with the
		/// second failing yield keys 0 and 2.
		/// </summary>
		private async Task<Dictionary<int, ICollectionItemView>> LoadCollectionItemsAsync(IReadOnlyList<IBingoCard> cards) {
			var collectionItemsViews = new Dictionary<int, ICollectionItemView>();

			for (int index = 0; index < cards.Count; index++) {
				var card = cards[index];
				var collectionItemViewResult = await _shadowCardViewsFactory.CreateCollectionItemViewAsync(card.CollectionId, StopToken);

				if (collectionItemViewResult.IsCompleted) {
					collectionItemsViews[index] = collectionItemViewResult.Result;
				} else {
					Log.Info($"Collection item with id={card.CollectionId} doesn't exist.");
				}
			}

			return collectionItemsViews;
		}

		private static void FreeCollectionItems(Dictionary<int, ICollectionItemView>? collectionItemsViews) {
			if (collectionItemsViews is not null) {
				// Detaches each view from its parent; the dictionary itself is left as is.
				collectionItemsViews.Values.ForEach(v => v.RemoveFromParentSafe());
			}
		}

		/// <summary>
		/// One card gets a single untargeted badge; several cards get a badge per uncollected card
		/// Id; an empty list shows none.
		/// </summary>
		private void HighlightNewCollectionItems(IReadOnlyList<IBingoCard> cards) {
			if (cards.Count == 1) {
				if (cards.Any(c => !IsCollected(c.CollectionId))) {
					_shadowCardAnimView!.ShowNewBadge();
				}
			} else {
				foreach (var card in cards) {
					if (!IsCollected(card.CollectionId)) {
						_shadowCardAnimView!.ShowNewBadge(card.Id);
					}
				}
			}
		}

		private bool IsCollected(
			int collectionId
		) {
			// Unknown ids count as not collected, so such cards get the new badge.
			if (!_bingoSession.Game.CollectionItemsById.TryGetValue(collectionId, out CollectionItem? collectionItem)) {
				return false;
			}

			// A collected item counts only if it also Exists, except in Country cities, where
			// IsCollected alone is enough.
			return collectionItem.IsCollected && ((_bingoSession.City.Type == BB.Features.City.Models.CityType.Country) || collectionItem.Exists);
		}

		/// <summary>
		/// The item views are assigned before the preview views, so a non-null _previewCardViews
		/// means its matching item views are ready.
		/// </summary>
		private async void OnPreviewCardsLoaded(IReadOnlyList<IPreviewCardView> previewCardViews) {
			_collectionItemViewsForPreviewCards = await LoadCollectionItemsAsync(_parameters.Cards);
			if (IsControllerDead) {
				FreeCollectionItems(_collectionItemViewsForPreviewCards);
				return;
			}
			
			_previewCardViews = previewCardViews;
		}

		private void OnScrollStatusChanged(bool isRunning) {
			// The isRunning value is ignored; any change acts, but only after preview cards loaded
			// and before the start animation finished.
			if (_previewCardViews != null && !_isShadowCardsAdded) {
				_animCancellationTokenSource!.Cancel();
				_shadowCardAnimView!.Default();
				_isShadowCardsAdded = true;
			}
		}

		private void SetCollectionItemsPreviewWidgets() {
			foreach (var card in _parameters.Cards) {
				// Each card gets its own widget from the UI factory.
				var collectionItemPreviewWidgetView = _uiFactory.Create<ICollectionItemPreviewWidgetView>(true);
				card.View.SetCollectionItemPreviewWidget(collectionItemPreviewWidgetView);
			}
		}
	}
}
