/*
 * Event-bus duel start message. PvpDuelConfigProcessor reads roundId, users, Timestamp through
 * GetTime and roundStartCountdownSec, and passes the whole DTO to each module processor. Names
 * ending in Ms are milliseconds and names ending in Sec are seconds.
 */
using BB.EventBus;
using BB.Ixtalor;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpDuelStartDto : IEventBusEvent, ITimestampHolder
    {
        public PvpDuelUserDto[] users;
        public PvpCardDto[] cards;
        public string roundId;
        public int timeBetweenBallsMs;
        public PvpBlockingConfigDto blockingConfig;
        public int roundDurationSec;
        public int roundStartCountdownSec;
        public int powerupCooldownMs;
        public long Timestamp { get; set; }
    }
}
