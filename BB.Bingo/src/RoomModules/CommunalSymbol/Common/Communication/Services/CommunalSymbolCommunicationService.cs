/*
 * Links the room's message channel to the communal symbol module. On construction it subscribes to
 * the experience start and effect start messages. Each payload is converted to a model and raised
 * through the matching event. The service also sends a winning pattern request for one card, and
 * Dispose ends both subscriptions.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Communication;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Dtos;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Services
{
    internal class CommunalSymbolCommunicationService : ICommunalSymbolCommunicationService
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check even with
        /// no subscribers.
        /// </summary>
        public event Action<CommunalSymbolRoundSymbolModel> ShowRoundSymbolRequested = _ => { };

        public event Action<CommunalSymbolShiftingEffectModel> ShowShiftingEffectRequested = _ => { };

        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        
        private readonly ICommunalSymbolDataConverter _communalSymbolDataConverter;

        private IDisposable[] _subscriptions;

        public CommunalSymbolCommunicationService(
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            ICommunalSymbolDataConverter communalSymbolDataConverter)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _communalSymbolDataConverter = communalSymbolDataConverter;
            // Subscribing in the constructor lets messages arrive before anyone attaches to the
            // events; until then only the empty default handlers run.
            SubscribeOnMessages();
        }
        
        public void SendWinningPatternRequest(int cardId)
        {
            // cardIds holds only the one card's id.
            var request = new BingoCardWinningPatternsRequest
            {
                cardIds = new[] { cardId }
            };
            _bingoRoomCommunicationService.Send("WINNING_PATTERN_REQUEST",
                request);
        }
        
        public void Dispose() => UnsubscribeFromMessages();

        private void SubscribeOnMessages()
        {
            // Both subscription handles are kept so that Dispose can release them.
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<CommunalSymbolRoundSymbolDto>(
                    ShowRoundSymbolDtoReceived,
                    "COMMUNAL_SYMBOL_EXPERIENCE_START", false),
                _bingoRoomCommunicationService.SubscribeOnMessage<CommunalSymbolShiftingEffectDto>(
                    OnShiftingEffectDtoReceived,
                    "COMMUNAL_SYMBOL_EFFECT_START", false)
            };
        }

        private void UnsubscribeFromMessages() => _subscriptions.ForEach(s => s.Dispose());
        
        private void ShowRoundSymbolDtoReceived(CommunalSymbolRoundSymbolDto roundSymbolDto)
        {
            var roundSymbolModel = _communalSymbolDataConverter.ToRoundSymbolModel(roundSymbolDto);
            ShowRoundSymbolRequested(roundSymbolModel);
        }

        private void OnShiftingEffectDtoReceived(CommunalSymbolShiftingEffectDto shiftingEffectDto)
        {
            var shiftingEffectModel = _communalSymbolDataConverter.ToShiftingEffectModel(shiftingEffectDto);
            ShowShiftingEffectRequested(shiftingEffectModel);
        }
    }
}
