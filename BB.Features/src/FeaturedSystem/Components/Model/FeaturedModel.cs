/*
 * Small enums for image asset sources, input regex kinds and overridden visibility.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
	public enum ImageLoaderAssetType
	{
		Lib = 0,
		Web = 1,
		Promos = 2,
		NoAsset = 3
	}

	public enum RegexType
	{
		None,
		Email
	}

	public enum OverriddenVisibilityState
	{
		Undefined = -1,
		Hidden,
		Visible,
		/// <summary>
		/// Off equals Hidden (0), so the two compare equal.
		/// </summary>
		Off = Hidden
	}
}
