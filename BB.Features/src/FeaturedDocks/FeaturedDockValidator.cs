/*
 * Checks that a dock model exists and has tabs, and for full validation also collapsed items; a
 * null dock fails both checks.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks
{
	internal class FeaturedDockValidator : IFeaturedDockValidator
	{
		public bool Validate(Dock dock)
		{
			return dock != null && dock.Tabs.Length != 0 && dock.CollapsedItems.Length != 0;
		}

		public bool ValidateTabs(Dock dock)
		{
			return dock != null && dock.Tabs.Length != 0;
		}
	}
}
