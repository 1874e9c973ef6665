/*
 * Payload for an authenticated request that carries one integer event id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Tutorial.Communication
{
    internal class CompleteTutorialRequest : AuthenticatedRequestBase
    {
        public int eventId;
    }
}
