/*
 * Exposes an enabled flag and an estimated cancellation delay in milliseconds.
 */
namespace BB.Features.FeaturedSystem.Analytics
{
	public interface IFeaturedSystemDiagnosticSettings
	{
		bool IsFeatureEnabled { get; }
		int EstimatedCancellationDelayMs { get; }
	}
}
