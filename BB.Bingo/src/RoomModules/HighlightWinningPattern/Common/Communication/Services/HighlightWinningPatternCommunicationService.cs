/*
 * Connects room messaging to this module's subscribers. The constructor registers one handler for
 * a single message tag with the room communication service. Each received DTO's cards go through
 * the converter, and the resulting model is raised on HighlightWinningPatternCardsReceived. The
 * subscription handle is kept in an array that Dispose releases.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using BB.MonosyneExt;
using Core.Events;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Services
{
    /// <summary>
    /// Turns "HIGHLIGHT_WINNING_PATTERN" room messages into card pattern models and raises them to
    /// subscribers.
    /// </summary>
    internal class HighlightWinningPatternCommunicationService : IHighlightWinningPatternCommunicationService
    {
        [NotNull]
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;

        private readonly IHighlightWinningPatternDataConverter _highlightWinningPatternDataConverter;

        /// <summary>
        /// Assigned in the constructor before anything else can run, so UnsubscribeFromMessages can
        /// dispose it without a null check.
        /// </summary>
        private IDisposable[] _subscriptions;
        
        
        /// <summary>
        /// Created by the initializer, so subscribers can attach as soon as the object exists,
        /// before any message arrives.
        /// </summary>
        public EventSource<HighlightWinningPatternCardsModel> HighlightWinningPatternCardsReceived { get; } = new EventSource<HighlightWinningPatternCardsModel>();

        public HighlightWinningPatternCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService, 
            IHighlightWinningPatternDataConverter highlightWinningPatternDataConverter)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _highlightWinningPatternDataConverter = highlightWinningPatternDataConverter;
            // Subscribes in the constructor, so messages are received from the moment the scoped
            // instance is created until Dispose.
            SubscribeOnMessages();
        }

        /// <summary>
        /// Ends message delivery by disposing the subscription handles that the constructor
        /// created.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromMessages();
        }

        private void SubscribeOnMessages()
        {
            // Only messages sent under this tag reach the handler, typed as
            // HighlightWinningPatternCardsDto.
            _subscriptions = new IDisposable[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<HighlightWinningPatternCardsDto>(HighlightWinningPatternsDtoReceived, "HIGHLIGHT_WINNING_PATTERN")
            };
        }

        private void UnsubscribeFromMessages()
        {
            _subscriptions.DisposeAll();
        }

        /// <summary>
        /// Runs the converter on dto.cards with no null check.
        /// </summary>
        private void HighlightWinningPatternsDtoReceived(HighlightWinningPatternCardsDto dto)
        {
            var modelPatternCards = _highlightWinningPatternDataConverter.ToPatternCardsModel(dto.cards);
            // Listeners receive the converted model, never the raw DTO.
            HighlightWinningPatternCardsReceived.Raise(modelPatternCards);
        }
    }
}
