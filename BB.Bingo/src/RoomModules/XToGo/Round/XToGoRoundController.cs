/*
 * Attaches balls-left views to bingo cards and preview cards, then updates or hides them from
 * incoming data. Card activation and preview loading each filter to views implementing
 * IXToGoNotificationCardView. Each then asks the factory for that many views asynchronously,
 * places every view in its card's placeholder and records it in a map. XToGo data looks up those
 * maps by card id to set or hide counts. A non-playable bingo call removes and hides a card's
 * views, and the round summary clears all maps.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.XToGo.Common;
using BB.Bingo.RoomModules.XToGo.Common.Communication.Services;
using BB.Bingo.RoomModules.XToGo.Common.Models;
using BB.Bingo.RoomModules.XToGo.Round.Views;
using BB.Controllers;
using BB.Utils;

namespace BB.Bingo.RoomModules.XToGo.Round
{
    internal class XToGoRoundController : ControllerBase
    {
        private readonly IXToGoViewsFactory                    _xToGoViewsFactory;
        private readonly IXToGoCommunicationService            _xToGoCommunicationService;
        private readonly BingoEventAggregator                  _bingoEventAggregator;
        /// <summary>
        /// Keyed by bingo card Id. Entries leave on a non-playable bingo call or when the round
        /// summary starts.
        /// </summary>
        private readonly IDictionary<int, IXToGoView>          _cardXtgViewMap           = new Dictionary<int, IXToGoView>();
        /// <summary>
        /// Both preview maps are keyed by the view's position in the filtered preview list, 0 to
        /// n-1.
        /// </summary>
        private readonly IDictionary<int, IXToGoPreviewCardView> _previewCardXtgViewMap  = new Dictionary<int, IXToGoPreviewCardView>();
        private readonly IDictionary<int, IPreviewCardView>       _previewCardMap         = new Dictionary<int, IPreviewCardView>();

        public XToGoRoundController(IXToGoViewsFactory                xToGoViewsFactory,
                                    IXToGoCommunicationService        xToGoCommunicationService,
                                    BingoEventAggregator              bingoEventAggregator)
        {
            _xToGoViewsFactory        = xToGoViewsFactory;
            _xToGoCommunicationService = xToGoCommunicationService;
            _bingoEventAggregator     = bingoEventAggregator;
        }


        public override bool HasFastInitialization => true;


        protected override void OnInitialize() {}

        protected override void OnStart()
        {
            // Each Subscribe here has a matching Unsubscribe in OnStop with the same handler, so
            // the handlers only run between start and stop.
            _bingoEventAggregator.Room.RoundCardsActivated.Subscribe(OnBingoCardsActivated);
            _bingoEventAggregator.Room.PreviewCardsLoaded.Subscribe(OnPreviewCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);

            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnBingoDataReceived);
            _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBingoDataReceived);
            _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnBingoDataReceived);

            _xToGoCommunicationService.XToGoDataReceived.Subscribe(OnXToGoDataReceived);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.RoundCardsActivated.Unsubscribe(OnBingoCardsActivated);
            _bingoEventAggregator.Room.PreviewCardsLoaded.Unsubscribe(OnPreviewCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);

            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnBingoDataReceived);
            _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBingoDataReceived);
            _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnBingoDataReceived);

            _xToGoCommunicationService.XToGoDataReceived.Unsubscribe(OnXToGoDataReceived);
        }

        protected override void OnDispose() {}


        private async void OnBingoCardsActivated(IReadOnlyCollection<IBingoCard> cards)
        {
            var bingoCards = cards.Where(c => c.View is IXToGoNotificationCardView)
                                  .ToArray();
            if (bingoCards.Length == 0)
            {
                return;
            }

            // Views are requested in one batch, one per filtered card, and index i of the result
            // belongs to card i.
            var viewsAwait = await _xToGoViewsFactory.CreateXToGoViewsAsync(bingoCards.Length, StopToken);
            // If the stop token cancelled the request or the controller died while waiting, any
            // created views are disposed instead of attached.
            if (viewsAwait.IsCancelled || IsControllerDead)
            {
                viewsAwait.DisposeIfCompleted();
                return;
            }

            var xtgViews = viewsAwait.Result;
            for (int i = 0; i < bingoCards.Length; i++)
            {
                // Indexer assignment replaces an earlier view for the same card Id instead of
                // throwing.
                _cardXtgViewMap[bingoCards[i].Id] = xtgViews[i];
                var xToGoCardView = (IXToGoNotificationCardView) bingoCards[i].View;
                xToGoCardView.XToGoPlaceholder.AddChild(xtgViews[i]);
            }
        }

        private async void OnPreviewCardsLoaded(IReadOnlyList<IPreviewCardView> previewCardViews)
        {
            var cardViews = previewCardViews.Where(x => x is IXToGoNotificationCardView).ToArray();
            if (cardViews.Length == 0)
            {
                return;
            }

            // This map is filled before the await, so every index that later gets an XToGo view
            // already has its preview view. Add throws if an index is already present, for example
            // when previews load a second time before the round summary clears the map.
            cardViews.ForEach((v, i) => _previewCardMap.Add(i, v));

            var viewsAwait = await _xToGoViewsFactory.CreateXToGoPreviewCardViewsAsync(cardViews.Length, StopToken);
            if (viewsAwait.IsCancelled || IsControllerDead)
            {
                viewsAwait.DisposeIfCompleted();
                return;
            }

            var xtgPreviewCardViews = viewsAwait.Result;
            for (int i = 0; i < cardViews.Length; i++)
            {
                _previewCardXtgViewMap[i] = xtgPreviewCardViews[i];
                var xToGoCardView = (IXToGoNotificationCardView) cardViews[i];
                xToGoCardView.XToGoPlaceholder.AddChild(xtgPreviewCardViews[i]);
            }
        }

        private void OnXToGoDataReceived(XToGoCardsModel xtgData)
        {
            foreach (XToGoCardModel newXtgData in xtgData.XtgModels)
            {
                // Each model is checked against both maps independently, so one id can update a
                // card view and a preview view in the same pass.
                if (_cardXtgViewMap.TryGetValue(newXtgData.CardId, out var xtgView))
                {
                    if (newXtgData.Enabled)
                    {
                        // A disabled model hides the view instead. Counts outside the valid range
                        // are ignored inside SetBallsLeft.
                        xtgView.SetBallsLeft(newXtgData.Xtg);
                    }
                    else
                    {
                        xtgView.Hide();
                    }
                }

                if (_previewCardXtgViewMap.TryGetValue(newXtgData.CardId, out var previewCardXtgView))
                {
                    if (newXtgData.Enabled)
                    {
                        // An attached preview card gets the animated state. A detached one gets
                        // the still state, so it holds the right count without animating.
                        if (_previewCardMap[newXtgData.CardId].HasParent())
                        {
                            previewCardXtgView.SetBallsLeft(newXtgData.Xtg);
                        }
                        else
                        {
                            previewCardXtgView.SetBallsLeftStatic(newXtgData.Xtg);
                        }
                    }
                    else
                    {
                        previewCardXtgView.Hide();
                    }
                }
            }
        }

        private void OnBingoDataReceived(BingoCallResultDataModel model)
        {
            // Calls that leave the card playable keep its views unchanged.
            if (model.isCardPlayable)
            {
                return;
            }

            if (_cardXtgViewMap.TryGetValue(model.cardId, out var xtgView))
            {
                // Removing the entry stops later XToGo data from showing the view again for this
                // card.
                _cardXtgViewMap.Remove(model.cardId);
                xtgView.Hide();
            }

            if (_previewCardXtgViewMap.TryGetValue(model.cardId, out var previewCardXtgView))
            {
                _previewCardXtgViewMap.Remove(model.cardId);
                previewCardXtgView.Hide();
            }
        }

        private void OnRoundSummaryStarted()
        {
            // The maps are only emptied here. The views stay in their placeholders and are not
            // hidden.
            _cardXtgViewMap.Clear();
            _previewCardXtgViewMap.Clear();
            _previewCardMap.Clear();
        }
    }
}
