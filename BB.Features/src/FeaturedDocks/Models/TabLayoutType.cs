namespace BB.Features.FeaturedDocks.Models
{
	/// <summary>
	/// Tab layouts numbered from 1, so 0 is not a defined layout.
	/// </summary>
	public enum TabLayoutType
	{
		Default = 1,
		Elite = 2,
		// The name of Elite that BB.App's Facelift featured deck uses for the elite tab.
		Bookmark = Elite,
	}
}
