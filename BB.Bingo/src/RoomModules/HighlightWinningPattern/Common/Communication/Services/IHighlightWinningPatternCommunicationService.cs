/*
 * Communication contract that publishes received highlight-winning-pattern card models through an
 * event source, and is itself disposable.
 */
using System;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using Core.Events;
using Monosyne;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Services
{
    interface IHighlightWinningPatternCommunicationService: IDisposable
    {
        EventSource<HighlightWinningPatternCardsModel> HighlightWinningPatternCardsReceived { get; }
    }
}
