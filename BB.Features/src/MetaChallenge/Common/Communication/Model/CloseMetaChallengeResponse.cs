/*
 * Reply to the close call, carrying feature payloads from the server.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.MetaChallenge.Common.Communication.Model
{
	public class CloseMetaChallengeResponse
	{
		public FeatureDto[] features;
	}
}
