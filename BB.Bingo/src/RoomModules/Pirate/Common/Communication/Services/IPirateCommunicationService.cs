/*
 * A disposable service that exposes historical event sources for received barrel configs and
 * completed barrels. It also sends a widget impression asynchronously.
 */
using BB.Bingo.RoomModules.Pirate.Common.Models;
using Core.Events;
using System;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.Common.Communication.Services {
    internal interface IPirateCommunicationService : IDisposable {
        HistoricalEventSource<PirateBarrelsConfigsModel> PirateBarrelsConfigReceived { get; }
        HistoricalEventSource<PirateCompletedBarrelsModel> PirateCompletedBarrelsReceived { get; }
        Task SendPirateWidgetImpressionAsync();
    }
}
