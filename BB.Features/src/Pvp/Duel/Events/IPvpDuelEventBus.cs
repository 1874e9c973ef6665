using BB.EventBus;

namespace BB.Features.Pvp.Duel.Events
{
    /// <summary>
    /// The duel's own event bus: duel events reach only the duel's subscribers.
    /// </summary>
    internal interface IPvpDuelEventBus : IEventBus
    {
    }
}
