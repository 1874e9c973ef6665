/*
 * Holds the event names for featured-system diagnostics, each value being its constant's name in
 * upper snake case.
 */
namespace BB.Features.FeaturedSystem.Analytics
{
	public static class FeaturedSystemDiagnosticConstants
	{
		/// <summary>
		/// These two names differ only in whether the broken controller reached the feature
		/// processor or the action handler.
		/// </summary>
		public const string FeatureProcessorGotBrokenController = "FEATURE_PROCESSOR_GOT_BROKEN_CONTROLLER";
		public const string FeatureActionHandlerGotBrokenController = "FEATURE_ACTION_HANDLER_GOT_BROKEN_CONTROLLER";
		public const string FeatureProcessingIsNotCancelled = "FEATURE_PROCESSING_IS_NOT_CANCELLED";
		public const string FeatureSystemObserverTriggersFeatures = "FEATURE_SYSTEM_OBSERVER_TRIGGERS_FEATURES";
	}
}
