/*
 * Plain holder for the parent controller and view context used when launching a map panel feature.
 */
using BB.Controllers;
using JetBrains.Annotations;

namespace BB.Features.Infra
{
	public class MapPanelFeatureLaunchContext
	{
		public ControllerBase Parent;
		public IViewContext ViewContext;
	}
}
