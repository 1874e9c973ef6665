/*
 * Declares one call that wraps an item's icon component under a root container node into an
 * IDockIconWrapper.
 */
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Composition
{
	public interface IDockIconWrapperFactory
	{
		IDockIconWrapper Create(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent);
	}
}
