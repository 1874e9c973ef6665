/*
 * Publishes contest score updates through an event source; as an IDisposable it must be disposed
 * when no longer needed.
 */
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;

using Core.Events;

using System;

namespace BB.Bingo.RoomModules.PlayerTournament.Common.Services
{
    internal interface IContestCommunicationService : IDisposable
    {
        EventSource<ContestScoreUpdateModel> ScoreUpdateMessageReceived { get; }
    }
}
