/*
 * Pairs a scene container node used as the canvas with the controllers' view context.
 */
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemViewContext
	{
		ContainerNode Canvas { get; }
		IViewContext ViewContext { get; }
	}
}
