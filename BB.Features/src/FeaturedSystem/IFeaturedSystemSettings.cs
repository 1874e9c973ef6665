/*
 * An internal setting with one flag about awaiting continuation tasks during feature processing.
 */
namespace BB.Features.FeaturedSystem
{
	internal interface IFeaturedSystemSettings
	{
		bool AwaitContinuationTaskInFeatureProcessing { get; }
	}
}
