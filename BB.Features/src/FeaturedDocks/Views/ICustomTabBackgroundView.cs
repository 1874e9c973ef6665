/*
 * Declares a custom tab background view that accepts a description string.
 */
using BB.Assets;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ICustomTabBackgroundView : IContentView
	{
		void SetDescription(string description);
	}
}
