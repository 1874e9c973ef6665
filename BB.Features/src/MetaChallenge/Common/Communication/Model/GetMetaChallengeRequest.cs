/*
 * Body for the get-data and spend calls: authenticated base plus challenge id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.MetaChallenge.Common.Communication.Model
{
    public class GetMetaChallengeRequest : AuthenticatedRequestBase
    {
        public int metaChallengeId;
    }
}
