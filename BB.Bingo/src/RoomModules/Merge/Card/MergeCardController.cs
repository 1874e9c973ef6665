/*
 * Drives merge mode on one bingo card. It places item views on the card's cells as merge progress
 * arrives, animates them and any merge steps, and then sends a bingo call for the card when a
 * final step is found. Progress, preview-card loading, valid daubs, bingo results and round state
 * all arrive as events that are subscribed in OnStart and unsubscribed in OnStop. Every animation
 * shares one token source that is linked to the controller's stop token and is cancelled when the
 * round finishes, so OnStart must run before any handler uses it. Item views are kept by square id
 * so that later merge steps and the bingo-result handlers can find them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Bingo.RoomModules.Merge.Common.Communication.Services;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;
using BB.Controllers;
using BB.UnitOfWork;
using BB.Utils;
using BB.MonosyneExt.Utils;
using BB.Features.BingoGame;
using BB.Features.Views.Components;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Merge.Card
{
    internal class MergeCardController : ControllerBase
    {
        /// <summary>
        /// Per-card inputs: the card, whose view must be an IMergeCardView, and the panel config
        /// used for the card panel, the preview panel, the animations and the tooltip duration.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard BingoCard;
            public readonly MergePanelConfigModel PanelConfig;

            public Parameters(IBingoCard bingoCard, MergePanelConfigModel panelConfig)
            {
                BingoCard = bingoCard;
                PanelConfig = panelConfig;
            }
        }

        private readonly Parameters _parameters;
        private readonly IMergeCommunicationService _mergeCommunicationService;
        private readonly IMergeAnimator _mergeAnimator;
        private readonly IMergeViewsFactory _mergeViewsFactory;
        private readonly IMergeSoundPlayer _mergeSoundPlayer;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoCardsCommunicationService _bingoCardsCommunicationService;
        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private readonly IMergeCardView _cardView;
        /// <summary>
        /// Item views keyed by square id, filled by AddItemsOnCard and passed to the animator for
        /// merge steps. Dictionary.Add throws on a repeated key, so each square can take only one
        /// item view during this controller's lifetime.
        /// </summary>
        private readonly Dictionary<int, IMergeItemView> _itemViews = new Dictionary<int, IMergeItemView>();
        /// <summary>
        /// Null until OnPreviewCardsLoaded runs; OnValidDaub checks for that.
        /// </summary>
        private IMergePreviewCardView _previewCardView;

        /// <summary>
        /// Created in OnStart and linked to StopToken, so either stopping the controller or
        /// finishing the round cancels every animation started with it. It is disposed and set to
        /// null in OnStop.
        /// </summary>
        private CancellationTokenSource _animationCancellationTokenSource;
        /// <summary>
        /// View at the last square of the final merge step; the good-bingo and late-bingo handlers
        /// hide it.
        /// </summary>
        private IMergeItemView _finalItemView;

        public MergeCardController(
            Parameters parameters,
            IMergeCommunicationService mergeCommunicationService,
            IMergeAnimator mergeAnimator,
            IMergeViewsFactory mergeViewsFactory,
            BingoEventAggregator bingoEventAggregator,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            IBingoCardsInfoProvider bingoCardsInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IMergeSoundPlayer mergeSoundPlayer)
        {
            _parameters = parameters;
            _mergeCommunicationService = mergeCommunicationService;
            _mergeAnimator = mergeAnimator;
            _mergeViewsFactory = mergeViewsFactory;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoCardsCommunicationService = bingoCardsCommunicationService;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _mergeSoundPlayer = mergeSoundPlayer;
            // The cast requires a card view built as IMergeCardView, as MergeCardViewFactory
            // produces; any other view type throws InvalidCastException here.
            _cardView = (IMergeCardView)parameters.BingoCard.View;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() => _cardView.CardPanelComponent.SetupPanel(_parameters.PanelConfig);

        protected override void OnStart()
        {
            _animationCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            _mergeCommunicationService.ItemsProgressReceived.SubscribeWithReplay(OnItemsProgressReceived);
            _bingoEventAggregator.Room.PreviewCardsLoaded.SubscribeWithReplay(OnPreviewCardsLoaded);
            _bingoEventAggregator.Room.ValidDaub.SubscribeWithReplay(OnValidDaub);
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);

            // The late-bingo handler is added only under this flag, and OnStop removes it under
            // the same flag, so the flag must stay the same between start and stop for the pair to
            // match.
            if (_bingoCardsInfoProvider.IsLateBingoEnabled)
            {
                _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
            }
        }

        protected override void OnStop()
        {
            _mergeCommunicationService.ItemsProgressReceived.Unsubscribe(OnItemsProgressReceived);
            _bingoEventAggregator.Room.PreviewCardsLoaded.Unsubscribe(OnPreviewCardsLoaded);
            _bingoEventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);

            if (_bingoCardsInfoProvider.IsLateBingoEnabled)
            {
                _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
            }

            // Disposed only after all handlers are unsubscribed, since each of them reads this
            // source.
            _animationCancellationTokenSource.Dispose();
            _animationCancellationTokenSource = null;
        }

        protected override void OnDispose()
        {
        }

        private async void OnItemsProgressReceived(MergeProgressModel progressModel)
        {
            // Progress models cover every card, so only items for this card are kept, and an
            // update with none of them ends here.
            var items = progressModel.FoundedItems.Where(i => i.CardId == _parameters.BingoCard.Id)
                .ToArray();

            if (items.Length <= 0)
            {
                return;
            }

            // The token is read once, so the whole sequence below shares one cancellation point
            // that fires on stop or at round end.
            var token = _animationCancellationTokenSource.Token;

            // Create merge item views
            var createResult = await _mergeViewsFactory.CreateItemViewsAsync(items.Length, token);
            // If creation was cancelled, or the round ended while it ran, the result goes through
            // DisposeIfCompleted instead of being placed on the card.
            if (createResult.IsCancelled || token.IsCancellationRequested)
            {
                createResult.DisposeIfCompleted();
                return;
            }

            var views = createResult.Result;
            // The tooltip runs alongside the flow. The flow is chained in this order: place the
            // views on the card (views[i] matches items[i]), let the animator show them, then
            // animate merge steps, a step gated on the model carrying any steps.
            await Task.WhenAll(
                ShowItemTooltipAsync(items, views, token),
                new Flow(token, nameof(OnItemsProgressReceived))
                    .WithVoid(() =>
                    {
                        // Add result items on bingo card
                        items.ForEach((item, i) => { AddItemsOnCard(_cardView, views[i], item.SquareId); }
                        );
                    }, nameof(AddItemsOnCard))
                    .WithTask(() => _mergeAnimator.ShowItemsAsync(items, _parameters.PanelConfig,
                        _parameters.BingoCard, views, _previewCardView, token), nameof(_mergeAnimator.ShowItemsAsync))
                    .WithTask(
                        () => ShowMergeItemsAsync(progressModel),
                        !progressModel.Steps.IsNullOrEmpty(), nameof(ShowMergeItemsAsync))
                    .Run());
        }

        private void OnPreviewCardsLoaded(IReadOnlyList<IPreviewCardView> previewCardViews)
        {
            // The card Id is used as the index into the loaded preview list, so preview views must
            // be ordered by card id.
            _previewCardView = (IMergePreviewCardView)previewCardViews[_parameters.BingoCard.Id];
            _previewCardView.CardPanelComponent.SetupPanel(_parameters.PanelConfig);
        }

        private void OnValidDaub(ICardCell cell)
        {
            if (cell.CardId == _parameters.BingoCard.Id && _previewCardView != null)
            {
                // Mirrors the valid daub on the preview card at the same cell index.
                _previewCardView.DaubTile(cell.Index);
            }
        }

        private void OnGoodBingoCalled(BingoCallResultDataModel resultDataModel)
        {
            if (resultDataModel.cardId == _parameters.BingoCard.Id && _finalItemView != null)
            {
                _finalItemView.HideItem();
            }
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            if (state == BingoRoundState.Finished)
            {
                // Cancels the running item, merge and tooltip animations for this card. The source
                // is not recreated, so anything started later in this controller's lifetime gets
                // an already-cancelled token.
                _animationCancellationTokenSource.Cancel();
            }
        }

        private async Task ShowMergeItemsAsync(MergeProgressModel progressModel)
        {
            // Steps for other cards are dropped; if none are left, there is no sound, no animation
            // and no bingo call.
            var steps = progressModel.Steps.Where(s => s.CardId == _parameters.BingoCard.Id)
                .ToArray();
            if (steps.Length <= 0)
            {
                return;
            }

            // The first step without a ResultItem is treated as final. If every step has a
            // ResultItem, finalStep is null and the last flow step is skipped.
            var finalStep = steps.FirstOrDefault(s => s.ResultItem == null);

            await new Flow(_animationCancellationTokenSource.Token, nameof(ShowMergeItemsAsync))
                .WithVoid(() => { _mergeSoundPlayer.PlayMergeSound(); })
                .WithTask(() => _mergeAnimator.ShowMergeItemsAsync(steps, _parameters.PanelConfig, _cardView,
                    _itemViews, _previewCardView, _animationCancellationTokenSource.Token),
                    nameof(_mergeAnimator.ShowMergeItemsAsync))
                .WithVoid(
                    () =>
                    {
                        // After the merge animation, the view at the square of the final step's
                        // last item is kept for the bingo-result handlers, and a bingo call is
                        // sent for this card.
                        _finalItemView = _itemViews[finalStep.Items.Last()
                            .SquareId];
                        _bingoCardsCommunicationService.SendBingoCallFor(_parameters.BingoCard);
                    }, finalStep != null).Run();
        }

        /// <summary>
        /// Same as OnGoodBingoCalled, but for late bingo results; it is only subscribed when late
        /// bingo is enabled.
        /// </summary>
        private void OnLateBingoCalled(BingoCallResultDataModel resultDataModel)
        {
            if (resultDataModel.cardId == _parameters.BingoCard.Id && _finalItemView != null)
            {
                _finalItemView.HideItem();
            }
        }

        // Add merge item on bingo card
        private void AddItemsOnCard(IMergeCardView cardView, IMergeItemView itemView, int squareId)
        {
            // Converts the cell's position from its button parent's local space to world space,
            // and then into OverNumPlaceholder's local space, so the item sits over the cell
            // although the two nodes have different transforms.
            var cellPosition = cardView
                .CellsViews[squareId]
                .Button
                .Parent.CalculateLocalToWorld(cardView
                    .CellsViews[squareId]
                    .Position);

            itemView.SetPosition(cardView
                .OverNumPlaceholder.CalculateWorldToLocal(cellPosition));
            cardView.OverNumPlaceholder.AddChild(itemView);

            _itemViews.Add(squareId, itemView);
        }

        private async Task ShowItemTooltipAsync(IReadOnlyList<MergeItemModel> items,
            IReadOnlyList<IMergeItemView> views, CancellationToken token)
        {
            // Only the first item with TooltipEnabled gets a tooltip; if no item has it, the index
            // is negative and the method returns at once.
            var itemWithTooltipIndex = items.IndexOf(item => item.TooltipEnabled);
            if (itemWithTooltipIndex >= 0)
            {
                // Waits first for the mod animation on that square, then checks IsControllerAlive
                // because the controller may have stopped during the wait.
                await MergeUtils.WaitModAnimationAsync(_parameters.BingoCard,
                    items[itemWithTooltipIndex].SquareId, token);

                if (!IsControllerAlive)
                {
                    return;
                }

                // The highlight handle is disposed when the tooltip ends, including when the await
                // throws or is cancelled, so the tooltip node is highlighted over the room only
                // while it shows.
                using (RenderNodeUtils.HighlightNodes(_bingoRoomLayoutView.OverRoomPlaceholder,
                           views[itemWithTooltipIndex].TooltipNode))
                {
                    await views[itemWithTooltipIndex].TooltipComponent.ShowForAsync(
                        _parameters.PanelConfig.TooltipDurationMs, _cardView.FramePulse,
                        token
                    );
                }
            }
        }
    }
}
