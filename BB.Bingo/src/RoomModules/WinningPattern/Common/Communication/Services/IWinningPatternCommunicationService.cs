/*
 * Declares a disposable service whose single member is an event source that raises winning-pattern
 * card models when they are received.
 */
using BB.Bingo.RoomModules.WinningPattern.Common.Models;
using Core.Events;
using System;

namespace BB.Bingo.RoomModules.WinningPattern.Common.Communication.Services
{
    internal interface IWinningPatternCommunicationService : IDisposable
    {
        EventSource<WinningPatternsCardsModel> WinningPatternsReceived { get; }
    }
}
