/*
 * Builds the lobby's user-interface views. Each method asks the resource command to load an asset
 * at a path and return it typed as the requested view interface. Most methods take the path from
 * the assets path resolver, load it with high download priority and return the command's task
 * unchanged, so cancellation and failure reach the caller exactly as the command reports them. The
 * featured-content method instead takes its path from the model, loads with default settings and
 * wraps the result again.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.App.Facelift.UserInterface.HotAirBalloon.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Assets;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;

namespace BB.App.Facelift.UserInterface.Views
{
	internal class UserInterfaceViewFactory : IUserInterfaceViewFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IUserInterfaceAssetsPathResolver _pathResolver;

		public UserInterfaceViewFactory
		(
			ICreateResourceCommand createResourceCommand,
			IUserInterfaceAssetsPathResolver pathResolver
		)
		{
			_createResourceCommand = createResourceCommand;
			_pathResolver = pathResolver;
		}

		public Task<Core.OperationResult<IUserInterfaceWidgetsView>> CreateWidgetsAsync(CancellationToken token)
		{
			var path = _pathResolver.GetWidgetsPath();
			var result = _createResourceCommand.ExecuteAsync<IUserInterfaceWidgetsView>(path, DownloadSettings.WithHighPriority, token);
			return result;
		}

		public Task<Core.OperationResult<IFeaturedBoatsView>> CreateFeaturedBoatsAsync(CancellationToken token)
		{
			var path = _pathResolver.GetFeaturedBoatsPath();
			var result = _createResourceCommand.ExecuteAsync<IFeaturedBoatsView>(path, DownloadSettings.WithHighPriority, token);
			return result;
		}

		/// <summary>
		/// The load is typed as ContentView and then copied into a result of IContentView. A result
		/// of ContentView is a different generic type from one of IContentView, so it cannot be
		/// returned directly.
		/// </summary>
		public async Task<Core.OperationResult<IContentView>> CreateFeaturedAsync(FeaturedModel model, CancellationToken token)
		{
			var result = await _createResourceCommand.ExecuteAsync<ContentView>(model.AssetPath, DownloadSettings.Default, token);

			// Only a completed load passes its view through. Any other outcome, cancellation
			// included, yields a result built with no arguments.
			return result.IsCompleted
				? new Core.OperationResult<IContentView>(result.Result)
				: new Core.OperationResult<IContentView>();
		}

		/// <summary>
		/// SocialBubbleController awaits this with its stop token and drops the view when the
		/// result is cancelled.
		/// </summary>
		public Task<Core.OperationResult<ISocialBubbleView>> CreateSocialBubbleAsync(CancellationToken token)
		{
			var path = _pathResolver.GetSocialBubblePath();
			var result = _createResourceCommand.ExecuteAsync<ISocialBubbleView>(path, DownloadSettings.WithHighPriority, token);
			return result;
		}

		public Task<Core.OperationResult<ISocialConnectPopup>> CreateSocialConnectPopupAsync(CancellationToken token)
		{
			var path = _pathResolver.GetSocialConnectPopupPath();
			var result = _createResourceCommand.ExecuteAsync<ISocialConnectPopup>(path, DownloadSettings.WithHighPriority, token);
			return result;
		}

		public Task<Core.OperationResult<IHotAirBalloonView>> CreateHotAirBalloonViewAsync(CancellationToken token)
		{
			var path = _pathResolver.GetHotAirBalloonPath();
			var result = _createResourceCommand.ExecuteAsync<IHotAirBalloonView>(path, DownloadSettings.WithHighPriority, token);
			return result;
		}
	}
}
