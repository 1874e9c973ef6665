/*
 * Duel-scoped event bus: the base bus unchanged, exposed through the duel interface for injection.
 */
using BB.EventBus;
using Core.Threading;
using Ioc;

namespace BB.Features.Pvp.Duel.Events {
    internal class PvpDuelEventBus : EventBus.EventBus, IPvpDuelEventBus {
        public PvpDuelEventBus(IThreadEnvironment environment, IContainer container) : base(environment, container) {
        }
    }
}
