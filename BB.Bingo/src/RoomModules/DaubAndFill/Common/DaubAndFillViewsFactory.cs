/*
 * Creates the daub-and-fill views from paths supplied by the path resolver. Bar, fly item and
 * bingo animation views are loaded asynchronously through the resource command with default
 * download settings. The four action views are created synchronously by the UI factory. The two
 * bar methods turn a cancelled load, or a token cancelled after loading, into an empty result,
 * disposing the loaded view in the second case. Otherwise they configure the view before returning
 * it. The fly item and animation loads return the command's result unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal class DaubAndFillViewsFactory : IDaubAndFillViewsFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IDaubAndFillPathResolver _daubAndFillPathResolver;
		private readonly IUiFactory _uiFactory;

		public DaubAndFillViewsFactory(ICreateResourceCommand createResourceCommand, IDaubAndFillPathResolver daubAndFillPathResolver, IUiFactory uiFactory)
		{
			_createResourceCommand = createResourceCommand;
			_daubAndFillPathResolver = daubAndFillPathResolver;
			_uiFactory = uiFactory;
		}

		public async Task<OperationResult<IDaubAndFillCardBarView>> CreateCardBarViewAsync(int barSize, CancellationToken token)
		{
			OperationResult<IDaubAndFillCardBarView> operationResult = await _createResourceCommand.ExecuteAsync<IDaubAndFillCardBarView>(_daubAndFillPathResolver.ResolveCardBarViewPath(), DownloadSettings.Default, token);
			if (operationResult.IsCancelled)
			{
				return new OperationResult<IDaubAndFillCardBarView>();
			}

			IDaubAndFillCardBarView result = operationResult.Result;
			// The load can finish after cancellation was requested. The view is disposed here
			// because the caller receives an empty result and so has nothing to dispose.
			if (token.IsCancellationRequested)
			{
				result.Dispose();
				return new OperationResult<IDaubAndFillCardBarView>();
			}
			// Capacity is set only on views that are returned, so callers always get a bar already
			// sized to barSize.
			result.SetCapacity(barSize);

			return new OperationResult<IDaubAndFillCardBarView>(result);
		}

		public async Task<OperationResult<IDaubAndFillRoundSideBarView>> CreateRoundSideBarViewAsync(int barSize, int currentMode, CancellationToken token)
		{
			OperationResult<IDaubAndFillRoundSideBarView> operationResult = await _createResourceCommand.ExecuteAsync<IDaubAndFillRoundSideBarView>(_daubAndFillPathResolver.ResolveRoundSideBarViewPath(), DownloadSettings.Default, token);
			if (operationResult.IsCancelled)
			{
				return new OperationResult<IDaubAndFillRoundSideBarView>();
			}

			IDaubAndFillRoundSideBarView result = operationResult.Result;
			if (token.IsCancellationRequested)
			{
				result.Dispose();
				return new OperationResult<IDaubAndFillRoundSideBarView>();
			}

			// Both values are passed through as given, with no range check.
			result.SetBarSize(barSize);
			result.SetMode(currentMode);

			return new OperationResult<IDaubAndFillRoundSideBarView>(result);
		}

		/// <summary>
		/// Unlike the bar methods, this makes no check for cancellation after loading, so a view
		/// that finishes loading after cancellation still reaches the caller.
		/// </summary>
		public Task<OperationResult<IModFlyAnimView>> CreateRoundFlyItemViewAsync(CancellationToken token)
		{
			return _createResourceCommand.ExecuteAsync<IModFlyAnimView>(_daubAndFillPathResolver.ResolveRoundFlyItemViewPath(), DownloadSettings.Default, token);
		}

		public IDaubAndFillRoundActionView CreateProgressActionView()
		{
			// These action views are created without awaiting or a cancellation token, with true
			// passed to the UI factory for each of the four.
			return _uiFactory.Create<IDaubAndFillRoundActionView>(_daubAndFillPathResolver.ResolveProgressActionViewPath(), true);
		}

		public IDaubAndFillRoundActionView CreateDaubActionView()
		{
			return _uiFactory.Create<IDaubAndFillRoundActionView>(_daubAndFillPathResolver.ResolveDaubActionViewPath(), true);
		}

		public IDaubAndFillRoundActionView CreateFastProgressActionView()
		{
			return _uiFactory.Create<IDaubAndFillRoundActionView>(_daubAndFillPathResolver.ResolveFastProgressActionViewPath(), true);
		}

		public IDaubAndFillRoundActionView CreateFastDaubActionView()
		{
			return _uiFactory.Create<IDaubAndFillRoundActionView>(_daubAndFillPathResolver.ResolveFastDaubActionViewPath(), true);
		}

		public Task<OperationResult<IDaubAndFillBingoAnimationView>> CreateBingoAnimationViewAsync(CancellationToken token)
		{
			return _createResourceCommand.ExecuteAsync<IDaubAndFillBingoAnimationView>(_daubAndFillPathResolver.ResolveBingoAnimationViewPath(), DownloadSettings.Default, token);
		}
	}
}
