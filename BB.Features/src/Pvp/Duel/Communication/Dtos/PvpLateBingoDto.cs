/*
 * Event-bus message with no fields; its type alone is the signal.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpLateBingoDto : IEventBusEvent
    {
    }
}
