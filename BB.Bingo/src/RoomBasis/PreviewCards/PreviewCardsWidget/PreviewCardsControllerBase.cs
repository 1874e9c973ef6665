/*
 * Keeps small preview copies of the room's bingo cards in step with the full cards and pages the
 * switcher between them. OnStart waits for two room events: the loaded cards and the paginal
 * scroll behavior. When cards load, the subclass builds the previews through
 * CreatePreviewCardsAsync. Only if the controller is still alive and PreviewCardViews is set does
 * it wire the switcher click, cell text styles, bingo and freeze results, pushed balls and card
 * activation. OnStop removes that wiring when a switcher exists and then calls RemovePreviewCards.
 * Card ids and cell indexes from the full cards index straight into PreviewCardViews and their
 * cells.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Controllers;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using BB.Utils;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget
{
    internal abstract class PreviewCardsControllerBase : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IPreviewCardsInfoProvider _previewCardsInfoProvider;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;

        /// <summary>
        /// Cards from the last load; OnStop detaches cell handlers from these same instances.
        /// </summary>
        private IReadOnlyList<IBingoCard> _cards;
        /// <summary>
        /// Starts false, so the first switch shows the first slice of views and calls Next; each
        /// switch flips it.
        /// </summary>
        private bool _isFirstPageShown;
        /// <summary>
        /// If Next or Previous raises ScrollStarted synchronously, OnScrollStarted re-enters
        /// UpdatePreviewCardsSwitcher, and this guard makes that nested call return instead of
        /// flipping the page back.
        /// </summary>
        private bool _isCardsSwitching;
        private PaginalScrollBehavior _scrollBehavior;

        /// <summary>
        /// The subclass is expected to assign PreviewCardsSwitcher and PreviewCardViews here,
        /// because OnBingoCardsLoaded checks PreviewCardViews after the await.
        /// </summary>
        protected abstract Task CreatePreviewCardsAsync(IReadOnlyList<IBingoCard> cards);
        protected abstract void RemovePreviewCards();

        protected PreviewCardsControllerBase(
            BingoEventAggregator bingoEventAggregator,
            IPreviewCardsInfoProvider previewCardsInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoCardsInfoProvider bingoCardsInfoProvider)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _previewCardsInfoProvider = previewCardsInfoProvider;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
        }

        protected IPreviewCardsSwitcherView PreviewCardsSwitcher { get; set; }
        protected IReadOnlyList<IPreviewCardView> PreviewCardViews { get; set; }

        /// <summary>
        /// PreviewCardViews is indexed by card id, so views must be ordered by id.
        /// </summary>
        protected virtual void ShowGoodBingo(BingoCallResultDataModel dataModel) => PreviewCardViews[dataModel.cardId].ShowGoodBingo();

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.BingoCardsScrollBehaviorCreated.Subscribe(OnScrollBehaviorCreated);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.BingoCardsScrollBehaviorCreated.Unsubscribe(OnScrollBehaviorCreated);

            // The switcher is taken as the sign that OnBingoCardsLoaded wired the handlers below.
            if (PreviewCardsSwitcher != null)
            {
                PreviewCardsSwitcher.Clicked -= OnPreviewCardsSwitcherClicked;

                _cards.ForEach(card => card.Cells.ForEach(cell => cell.TextStyleChanged -= OnTextStyleChanged));

                _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
                _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBadBingoCalled);

                // Mirrors the conditional subscription in OnBingoCardsLoaded so the same set of
                // handlers is removed.
                if (_bingoCardsInfoProvider.IsLateBingoEnabled)
                {
                    _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
                }

                _bingoEventAggregator.Service.CardFreezeCalled.Unsubscribe(OnCardFreezeCalled);
                _bingoEventAggregator.Room.CardUnfreezing.Unsubscribe(OnCardUnfreezing);

                _bingoEventAggregator.Room.BallPushed.Unsubscribe(OnPushedBall);
                _bingoEventAggregator.Room.RoundCardsActivated.Unsubscribe(OnCardsActivated);
                _scrollBehavior.ScrollStarted -= OnScrollStarted;

                RemovePreviewCards();
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnPreviewCardsSwitcherClicked()
        {
            UpdatePreviewCardsSwitcher();
        }

        private void OnScrollStarted()
        {
            // Scrolling can start before the previews exist, and then there is nothing to switch.
            if (PreviewCardsSwitcher == null || PreviewCardViews == null)
            {
                return;
            }

            UpdatePreviewCardsSwitcher();
        }

        private void UpdatePreviewCardsSwitcher()
        {
            if (_isCardsSwitching)
            {
                return;
            }

            _isCardsSwitching = true;

            // Placeholders are emptied, the alert is reset and animations are stopped before a new
            // slice is added.
            PreviewCardsSwitcher.RemovePreviewCards();
            PreviewCardsSwitcher.DisableHighlight();
            PreviewCardViews.ForEach(x => x.StopAllAnimations());

            // The page size is the number of placeholders. With 6 views and 3 placeholders, the
            // first switch shows views 0–2 and calls Next, and the second shows views 3–5 and
            // calls Previous.
            var cardViewsCount = PreviewCardsSwitcher.PreviewCardCount;

            if (_isFirstPageShown)
            {
                PreviewCardsSwitcher.SwitchCards(PreviewCardViews.Skip(cardViewsCount).ToArray());
                _scrollBehavior.Previous();
                _isFirstPageShown = false;
            }
            else
            {
                PreviewCardsSwitcher.SwitchCards(PreviewCardViews.Take(cardViewsCount).ToArray());
                _scrollBehavior.Next();
                _isFirstPageShown = true;
            }

            _isCardsSwitching = false;
        }

        /// <summary>
        /// The preview cell shares the full cell's card id and index, so styles are copied one to
        /// one.
        /// </summary>
        private void OnTextStyleChanged(ICardCell cell, CardCellTextStyle textStyle) => PreviewCardViews[cell.CardId].PreviewCardCell[cell.Index].ChangeTextStyle(textStyle);

        private void OnLateBingoCalled(BingoCallResultDataModel dataModel) => PreviewCardViews[dataModel.cardId].ShowLateBingo();

        private void OnBadBingoCalled(BingoCallResultDataModel dataModel) => PreviewCardViews[dataModel.cardId].ShowBadBingo();

        private void OnGoodBingoCalled(BingoCallResultDataModel dataModel) => ShowGoodBingo(dataModel);

        /// <summary>
        /// Blinks the switcher when the ball matches a cell that is not daubed or hidden, on an
        /// active card whose full view is not visible. Nothing here turns the blink off; only a
        /// page switch does that.
        /// </summary>
        private void OnPushedBall(PushedBall ballModel)
        {
            foreach (var card in _cards)
            {
                if (card.CellsByBallNumbers.TryGetValue(ballModel.Ball, out var cardCell)
                    && !cardCell.IsValidDaubed
                    && !cardCell.IsHidden
                    && !card.View.Visible
                    && card.IsActive
                    && PreviewCardsSwitcher != null)
                {
                    PreviewCardsSwitcher.EnableHighlight();
                }
            }
        }

        private void OnCardsActivated(IReadOnlyCollection<IBingoCard> cards) => PreviewCardsSwitcher.ActivatePreviewCardsSwitcher();

        private void OnScrollBehaviorCreated(PaginalScrollBehavior scrollBehavior)
        {
            _scrollBehavior = scrollBehavior;
            _scrollBehavior.ScrollStarted += OnScrollStarted;
        }

        /// <summary>
        /// async void event handler: the controller may stop during the await, hence the
        /// IsControllerAlive check after it.
        /// </summary>
        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            _cards = cards;

            await CreatePreviewCardsAsync(_cards);

            if (IsControllerAlive && PreviewCardViews != null)
            {
                _bingoEventAggregator.Room.PreviewCardsLoaded.Raise(PreviewCardViews);

                PreviewCardsSwitcher.Clicked += OnPreviewCardsSwitcherClicked;


                _cards.ForEach(card => card.Cells.ForEach(cell => cell.TextStyleChanged += OnTextStyleChanged));

                _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
                _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBadBingoCalled);

                if (_bingoCardsInfoProvider.IsLateBingoEnabled)
                {
                    _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
                }

                _bingoEventAggregator.Service.CardFreezeCalled.Subscribe(OnCardFreezeCalled);
                _bingoEventAggregator.Room.CardUnfreezing.Subscribe(OnCardUnfreezing);

                _bingoEventAggregator.Room.BallPushed.SubscribeWithReplay(OnPushedBall);
                _bingoEventAggregator.Room.RoundCardsActivated.SubscribeWithReplay(OnCardsActivated);

                // A missing InfoModel counts as no tooltip.
                if (_previewCardsInfoProvider.InfoModel?.ShowTooltip ?? false)
                {
                    // The highlight lasts until the tooltip finishes or StopToken cancels it, and
                    // then it is disposed. The timeout in milliseconds is passed as a float.
                    using (_bingoRoomLayoutView.OverRoomPlaceholder.HighlightNodes(PreviewCardsSwitcher.TooltipNode))
                    {
                        await PreviewCardsSwitcher.TooltipComponent.ShowForAsync((float)_previewCardsInfoProvider.InfoModel.TooltipTimeoutMs, PreviewCardsSwitcher.FramePulse, StopToken);
                    }
                }
            }
        }

        /// <summary>
        /// Unfreezing moves the preview to its hide state, after CardFreezeCalled showed the bad
        /// bingo state.
        /// </summary>
        private void OnCardUnfreezing(int cardId) => PreviewCardViews[cardId].HideBadBingo();

        private void OnCardFreezeCalled(CardFreezeDataModel cardFreezeDataModel) => PreviewCardViews[cardFreezeDataModel.CardId].ShowBadBingo();
    }
}
