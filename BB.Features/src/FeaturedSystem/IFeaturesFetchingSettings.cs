/*
 * Lists the feature ids and event triggers that fetching is set to ignore.
 */
using BB.Features.FeaturedSystem.Features;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturesFetchingSettings
	{
		ulong[] IgnoredFeatureIds { get; }

		EventTrigger[] IgnoredFeatureTriggers { get; }
	}
}
