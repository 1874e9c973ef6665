/*
 * Body for the close call: authenticated base plus challenge id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.MetaChallenge.Common.Communication.Model
{
	public class CloseMetaChallengeRequest : AuthenticatedRequestBase
	{
		public int metaChallengeId;
	}
}
