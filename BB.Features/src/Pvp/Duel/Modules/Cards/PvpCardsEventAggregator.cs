/*
 * Holds one async event source for requests to show the cards.
 */
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsEventAggregator
    {
        public readonly AsyncEventSource ShowCardsRequested = new AsyncEventSource();
    }
}
