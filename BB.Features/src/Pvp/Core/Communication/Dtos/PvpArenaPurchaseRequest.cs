/*
 * Request payload carrying an id and the id of the arena to purchase.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpArenaPurchaseRequest
    {
        public int id;
        public int arenaId;
    }
}
