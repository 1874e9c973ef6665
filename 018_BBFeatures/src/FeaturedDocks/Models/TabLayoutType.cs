namespace BB.Features.FeaturedDocks.Models
{
	/// <summary>
	/// Tab layouts numbered from 1, so 0 is not a defined layout.
	/// </summary>
	public enum TabLayoutType
	{
		Default = 1,
		Elite = 2,
	}
}
