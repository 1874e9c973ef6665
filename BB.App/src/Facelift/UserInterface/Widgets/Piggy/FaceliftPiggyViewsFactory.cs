/*
 * Loads the three piggy-related views (promo widget, widget tooltip, status tooltip) as resources.
 * Each method asks the path resolver for its asset path, runs the create-resource command with
 * default download settings and the caller's cancellation token, and returns the result typed as
 * an interface. Nothing is cached here, so every call starts a new load.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Common;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.Piggy
{
	internal class FaceliftPiggyViewsFactory : IFaceliftPiggyViewsFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;

		private readonly IUserInterfaceAssetsPathResolver _pathResolver;

		public FaceliftPiggyViewsFactory(ICreateResourceCommand createResourceCommand, IUserInterfaceAssetsPathResolver pathResolver)
		{
			_createResourceCommand = createResourceCommand;
			_pathResolver = pathResolver;
		}

		public Task<IOperationResult<IPiggyPromoWidgetView>> CreateWidgetViewAsync(CancellationToken token)
		{
			// AsInterfaceAsync adapts the command's task so it matches the declared
			// IOperationResult return type; the two tooltip methods below follow the same steps
			// with their own paths.
			return _createResourceCommand.ExecuteAsync<IPiggyPromoWidgetView>(_pathResolver.GetPiggyWidgetViewPath(), DownloadSettings.Default, token).AsInterfaceAsync();
		}

		public Task<IOperationResult<IPiggyWidgetTooltip>> CreateWidgetTooltipAsync(CancellationToken token)
		{
			return _createResourceCommand.ExecuteAsync<IPiggyWidgetTooltip>(_pathResolver.GetPiggyWidgetTooltipViewPath(), DownloadSettings.Default, token).AsInterfaceAsync();
		}

		public Task<IOperationResult<IPiggyStatusTooltip>> CreateStatusTooltipAsync(CancellationToken token)
		{
			return _createResourceCommand.ExecuteAsync<IPiggyStatusTooltip>(_pathResolver.GetPiggyStatusTooltipViewPath(), DownloadSettings.Default, token).AsInterfaceAsync();
		}
	}
}
