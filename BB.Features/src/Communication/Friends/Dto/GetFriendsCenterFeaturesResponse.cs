/*
 * Friends center features response. Enumerate returns the features array as is, with no fallback
 * when it is null.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.Friends.Dto
{
	public class GetFriendsCenterFeaturesResponse : IDataEnumerator<FeatureDto>
	{
		public FeatureDto[] features;

		public IEnumerable<FeatureDto> Enumerate()
		{
			return features;
		}
	}
}
