/*
 * Exposes indicator model updates and jackpot wins as two event sources, alongside Start, Stop and
 * NotifyReady calls.
 */
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using Core.Events;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Communication.Services
{
    public interface IBigWinJackpotCommunicationService
    {
        EventSource<BigWinJackpotIndicatorModel> IndicatorModelUpdated { get; }
        EventSource<BigWinJackpotWinModel> JackpotWon { get; }
        void Start();
        void Stop();
        void NotifyReady();
    }
}
