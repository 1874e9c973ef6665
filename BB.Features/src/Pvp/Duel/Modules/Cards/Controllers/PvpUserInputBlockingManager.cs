/*
 * Counts outstanding input blocks. The first and every later RequestBlock raises a blocked event,
 * and an unblocked event follows only when the count returns to zero.
 */
using BB.Features.Pvp.Duel.Events;
using Monosyne.Utils;
using System;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpUserInputBlockingManager
    {
        private readonly IPvpDuelEventBus _eventBus;
        private int _blocksCount;

        public PvpUserInputBlockingManager(IPvpDuelEventBus eventBus)
        {
            _eventBus = eventBus;
        }

        public IDisposable RequestBlock()
        {
            _blocksCount++;
            _eventBus.Raise(new PvpUserInputStateChangedEvent(true));

            return new DisposableSource(RequestUnblock);
        }

        public void RequestUnblock()
        {
            // Two blocks, then one release: the count goes 2 to 1 and nothing is raised. The
            // second release reaches 0 and raises unblocked.
            if (--_blocksCount == 0)
            {
                _eventBus.Raise(new PvpUserInputStateChangedEvent(false));
            }
        }
    }
}
