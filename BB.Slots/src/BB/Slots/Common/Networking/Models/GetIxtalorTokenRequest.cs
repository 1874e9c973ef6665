/*
 * Authenticated request naming the machine to join, the join source and a friend's user id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Slots.Common.Networking.Models
{
    public class GetIxtalorTokenRequest : AuthenticatedRequestBase
    {
        public int machineId;
        public string joinSource;
        public string friendUserId;
    }
}
