/*
 * Loads a decoration view for a model asset path. The path resolver first appends the facelift
 * suffix, then the resource command loads that asset with default download settings as an
 * IWidgetDecorationsView. The task is returned without awaiting it, so the caller sees
 * cancellation and load failures as the command reports them. A caller that discards a completed
 * view must dispose it itself, as WidgetDecorationsController does.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;

namespace BB.App.Facelift.UserInterface.Widgets.Decorations.Views
{
	public class WidgetDecorationsViewFactory : IWidgetDecorationsViewFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IWidgetDecorationsFaceliftPathResolver _decorationBadgeFaceliftPathResolver;

		public WidgetDecorationsViewFactory(ICreateResourceCommand createResourceCommand, IWidgetDecorationsFaceliftPathResolver decorationBadgeFaceliftPathResolver)
		{
			_createResourceCommand = createResourceCommand;
			_decorationBadgeFaceliftPathResolver = decorationBadgeFaceliftPathResolver;
		}

		public Task<Core.OperationResult<IWidgetDecorationsView>> CreateDecorationsViewAsync(string modelPath, CancellationToken token)
		{
			var assetPath = _decorationBadgeFaceliftPathResolver.GetBadgePath(modelPath);
			var result = _createResourceCommand.ExecuteAsync<IWidgetDecorationsView>(assetPath, DownloadSettings.Default, token);
			return result;
		}
	}
}
