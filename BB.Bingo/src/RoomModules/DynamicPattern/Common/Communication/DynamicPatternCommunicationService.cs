/*
 * Listens for two bingo room messages, a card configuration and a bingo card, converts each
 * payload to a model through the data converter and raises the matching event. Subscriptions are
 * opened in the constructor and held until Dispose releases them. Handlers can attach only after
 * construction, and a message arriving while no handler is attached is converted and then dropped.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.DynamicPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Communication
{
    internal class DynamicPatternCommunicationService : IDynamicPatternCommunicationService, IDisposable
    {
        public event Action<DynamicPatternCardConfigurationModel> CardsConfigurationReceived;

        public event Action<DynamicPatternBingoCardModel> BingoCardReceived;


        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IDynamicPatternDataConverter _dataConverter;
        private readonly IErrorHandler _errorHandler;

        /// <summary>
        /// One disposable per message subscription, set in the constructor and cleared to null by
        /// Dispose.
        /// </summary>
        private IDisposable[] _subscriptions;


        public DynamicPatternCommunicationService(
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IErrorHandler errorHandler,
            IDynamicPatternDataConverter dataConverter)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _errorHandler = errorHandler;
            _dataConverter = dataConverter;

            SubscribeOnMessages();
        }

        public void Dispose()
        {
            UnsubscribeOnMessages();
        }


        private void OnCardsConfigurationReceived(DynamicPatternCardConfigurationDto dto)
        {
            // Only exactly 0 is rejected, reported as error 35020 with no event raised; any other
            // value, such as 3 or a negative one, is converted and forwarded.
            if (dto.finishSquaresRequired == 0)
            {
                _errorHandler.Handle(new ReportableError(35020, "FinishSquaresRequired equals 0!", null));
            }
            else
            {
                var model = _dataConverter.ToCardConfigurationModel(dto);
                CardsConfigurationReceived?.Invoke(model);
            }
        }

        private void OnBingoCardReceived(DynamicPatternBingoCardDto dto)
        {
            var model = _dataConverter.ToBingoCardModel(dto);
            BingoCardReceived?.Invoke(model);
        }


        private void SubscribeOnMessages()
        {
            // Binds each message name to its handler, so a DYNAMIC_PATTERN_CARD_CONFIG payload
            // reaches OnCardsConfigurationReceived.
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<DynamicPatternCardConfigurationDto>(OnCardsConfigurationReceived, "DYNAMIC_PATTERN_CARD_CONFIG", false),
                _bingoRoomCommunicationService.SubscribeOnMessage<DynamicPatternBingoCardDto>(OnBingoCardReceived, "DYNAMIC_PATTERN_BINGO_CARD", false)
            };
        }

        private void UnsubscribeOnMessages()
        {
            // Disposing each subscription stops its handler from being called for later messages.
            _subscriptions.ForEach(s => s.Dispose());
            // Dropping the array releases the references to the disposed subscriptions.
            _subscriptions = null;
        }
    }
}
