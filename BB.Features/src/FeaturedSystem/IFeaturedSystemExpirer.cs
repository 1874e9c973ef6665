/*
 * Takes feature DTOs through two Register overloads, one for an enumerator and one for a plain
 * sequence, and exposes a parameterless Expire.
 */
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemExpirer
	{
		void Register(IDataEnumerator<FeatureDto> features);
		void Register(IEnumerable<FeatureDto> features);
		void Expire();
	}
}
