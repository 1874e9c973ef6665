/*
 * Fetches feature models: all of them, with exclude settings off by default, a single one by id,
 * or those that match TriggeringParams.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturesFetcher
	{
		IEnumerable<FeatureModel> FetchAll(bool enableExcludeSettings = false);

		FeatureModel Fetch(ulong featureId);
		IEnumerable<FeatureModel> Fetch(TriggeringParams parameters);
	}
}
