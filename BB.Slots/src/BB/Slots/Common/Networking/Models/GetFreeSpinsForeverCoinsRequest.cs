/*
 * Request body for the free-spins coins call, adding city, bet tier and total coins bet to the
 * authenticated base request, whose session id is filled in by the caller.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Slots.Common.Networking.Models
{
    public class GetFreeSpinsForeverCoinsRequest : AuthenticatedRequestBase
    {
        public int cityId;
        public int betTier;
        public int totalCoinsBet;
    }
}
