/*
 * Wire body for the out-of-credits call. The field names are the keys the server receives, and the
 * sid field set by OutOfCreditsApi comes from the base class.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Credits.OutOfCredits.Communication
{
    internal class OutOfCreditsRequest : AuthenticatedRequestBase
    {
        public int source;
        public int city_id;
        public int tier_id;
        public int bundle_id;
    }
}
