/*
 * Adds or removes feature ids, and each call reports success as a bool.
 */
namespace BB.Features.FeaturedSystem.AlertSpot
{
	public interface IAlertSpotImpressionRepository
	{
		bool TryAdd(ulong featureId);
		bool TryRemove(ulong featureId);
	}
}
