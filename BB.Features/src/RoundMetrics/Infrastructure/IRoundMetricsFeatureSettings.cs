/*
 * Reports whether round metrics are active.
 */
namespace BB.Features.RoundMetrics.Infrastructure
{
	public interface IRoundMetricsFeatureSettings
	{
		bool IsActive { get; }
	}
}
