/*
 * Disposable service contract that publishes Hidden Items card configuration models through a
 * HistoricalEventSource.
 */
using System;
using Core.Events;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;

namespace BB.Bingo.RoomModules.HiddenItems.Common.Communication.Services
{
    public interface IHiddenItemsCommunicationService : IDisposable
    {
        HistoricalEventSource<HiddenItemsCardConfigsModel> CardConfigsReceived { get; }
    }
}
