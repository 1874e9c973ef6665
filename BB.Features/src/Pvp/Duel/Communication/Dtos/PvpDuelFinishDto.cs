/*
 * Event-bus round-end message; PvpDuelConfigProcessor.ProcessDuelFinish reads only its users
 * array.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpDuelFinishDto : IEventBusEvent
    {
        public string roundFinishType;
        public string roundId;
        public PvpEndRoundUserDto[] users;
        public PvpDuelProcessResultsConfigDto duelProcessResultsConfig;
    }
}
