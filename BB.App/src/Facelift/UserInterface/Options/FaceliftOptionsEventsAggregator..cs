/*
 * Shared async event through which the options screen asks the settings button to open settings at
 * a given tab.
 */
using BB.Utils;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class FaceliftOptionsEventsAggregator
	{
		public readonly AsyncEventSource<FaceliftSettingsPopupTabs> OpenSettingsRequestedEvent = new AsyncEventSource<FaceliftSettingsPopupTabs>();
	}
}
