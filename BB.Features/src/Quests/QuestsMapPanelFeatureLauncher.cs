/*
 * Launches the quests screen from the map panel when an OpenQuestsAsyncEvent arrives.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Infra;

namespace BB.Features.Quests
{
	public class QuestsMapPanelFeatureLauncher: IMapPanelFeatureLauncher
	{
		private readonly IOpenQuestsCommand _openQuestsCommand;

		public QuestsMapPanelFeatureLauncher(IOpenQuestsCommand openQuestsCommand)
		{
			_openQuestsCommand = openQuestsCommand;
		}

		public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
		{
			// The options are filled in even when the event does not match, because the out
			// parameter must always be assigned.
			options = new MapPanelFeatureLaunchOptions
			{
				ForceClosePostcard = false,
				HandleAsyncEvent = true
			};
			return e is OpenQuestsAsyncEvent;
		}

		public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
		{
			// Opens the quests screen under the context's parent, using its view context.
			return _openQuestsCommand.ExecuteAsync(context.Parent, context.ViewContext);
		}
	}
}
