/*
 * Reports whether round-summary analytics are on by querying the feature-flags facade on each read
 * instead of caching the answer.
 */
using BB.Features.FeatureFlags;
using BB.Features.Teams.Common.Analytics;

namespace BB.Features.Teams.Common.Analytics
{
	public class TeamsAnalyticsSettings : ITeamsAnalyticsSettings
	{
		private const string RoundSummaryAnalyticsFeature = "end_round_async_metrics_enabled";

		private readonly IFeatureFlagsFacade _featureFlagsFacade;

		/// <summary>
		/// The flag name is passed as a literal that equals RoundSummaryAnalyticsFeature.
		/// </summary>
		public bool IsRoundSummaryAnalyticsFeatureActive => _featureFlagsFacade.IsFeatureEnabled("end_round_async_metrics_enabled");

		public TeamsAnalyticsSettings(IFeatureFlagsFacade featureFlagsFacade)
		{
			_featureFlagsFacade = featureFlagsFacade;
		}
	}
}
