/*
 * Default API call response: a features array, which Enumerate treats as empty when it is null.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class ApiCallDefaultResponse : IDataEnumerator<FeatureDto>
	{
		public FeatureDto[] features;

		public IEnumerable<FeatureDto> Enumerate() => features ?? Array<FeatureDto>.Empty;
	}
}
