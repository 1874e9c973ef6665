/*
 * Payload of the fast-forward switch call, carrying the city and its new on/off state.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Models
{
    public class FastForwardSwitchRequest : AuthenticatedRequestBase
    {
        public int cityId;
        public bool isTurnedOn;
    }
}
