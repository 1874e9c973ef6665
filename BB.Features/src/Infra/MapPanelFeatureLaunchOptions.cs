/*
 * Launch flags for a map panel feature; the shared Default instance starts with every flag false.
 */
using JetBrains.Annotations;

namespace BB.Features.Infra
{
	public class MapPanelFeatureLaunchOptions
	{
		public static readonly MapPanelFeatureLaunchOptions Default = new MapPanelFeatureLaunchOptions();
		public bool ForceClosePostcard;
		public bool HandleAsyncEvent;
		public bool ForceEventHandled;
	}
}
