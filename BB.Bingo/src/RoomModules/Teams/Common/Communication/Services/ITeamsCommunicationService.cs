/*
 * Disposable teams communication contract that publishes received round summary models through an
 * event source.
 */
using System;
using BB.Bingo.RoomModules.Teams.Common.Models;
using Core.Events;

namespace BB.Bingo.RoomModules.Teams.Common.Communication.Services
{
    public interface ITeamsCommunicationService : IDisposable
    {
        EventSource<TeamsRoundSummaryModel> RoundSummaryEventReceived { get; }

    }
}
