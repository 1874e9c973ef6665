/*
 * Exposes two ContainerNode placeholders, matching the placeholder arguments of the tab tooltips'
 * show methods.
 */
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks.Views
{
	public interface IExpandedFeaturedDockComponent
	{
		ContainerNode UnlockedTabTooltipPlaceholder
		{
			get;
		}

		ContainerNode LockedBonusTabTooltipPlaceholder
		{
			get;
		}
	}
}
