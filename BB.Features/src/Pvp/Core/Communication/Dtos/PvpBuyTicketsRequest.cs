/*
 * Request payload for the ticket purchase call; it carries only an id.
 */
using System;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    [Obsolete("Reimplemented logic is not actual already. Check PvP (refactoring) Confluence page for more info")]
    internal class PvpBuyTicketsRequest
    {
        public int id;
    }
}
