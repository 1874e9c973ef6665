/*
 * Declares the disposable Lightning communication service, with one async call that sends a widget
 * impression and two event sources that deliver card configs and power-up completed cards.
 */
using System;
using System.Threading.Tasks;
using Core.Events;
using BB.Bingo.RoomModules.Lightning.Common.Models;

namespace BB.Bingo.RoomModules.Lightning.Common.Communication.Services
{
    public interface ILightningCommunicationService : IDisposable
    {
        Task SendLightningWidgetImpressionAsync();

        /// <summary>
        /// Card configs come through a HistoricalEventSource, while completed cards below use a
        /// plain EventSource.
        /// </summary>
        HistoricalEventSource<LightningCardConfigsModel> LightningCardConfigsReceived { get; }

        EventSource<LightningPowerUpCompletedCardsModel> LightningPowerUpCompletedCardsReceived { get; }
    }
}
