namespace BB.Features.GradualUnlock.FeatureUnlocked
{
	/// <summary>
	/// Close is 0, so a default value means the popup was closed without opening the feature.
	/// </summary>
	internal enum FeatureUnlockedPopupResult
	{
		Close = 0,
		OpenFeature = 1,
		// The popup command's name for the "later" choice: the popup closed without opening the feature.
		UserAction = Close
	}
}
