/*
 * Extends a tab button with a lock status set from a bool.
 */
using BB.Assets;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ICustomTabButtonView : ITabButtonView
	{
		void SetButtonStatus(bool isLocked);
	}
}
