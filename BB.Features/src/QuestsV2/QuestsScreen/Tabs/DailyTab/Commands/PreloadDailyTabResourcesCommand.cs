/*
 * Preloads every daily tile's resources at once: one bundle download per tile plus a style UI
 * preload for each non-null title, target and reward model. Each task records its own failure in
 * its tile's downloading context. Once all tasks finish, every tile with recorded failures is
 * reported to the error handler with that context attached. Failures seen while the token is
 * cancelled are not recorded, and reporting is skipped entirely after cancellation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.ErrorHandling;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Utils;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands
{
	internal class PreloadDailyTabResourcesCommand : IPreloadDailyTabResourcesCommand
	{
		private readonly IQuestsBundleIdProvider _bundleProvider;
		private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
		private readonly IErrorHandler _errorHandler;
		private readonly IStyleUiPreloader _styleUiPreloader;

		public PreloadDailyTabResourcesCommand(
			IQuestsBundleIdProvider bundleProvider, 
			IDownloadRemoteResourceCommand downloadRemoteResourceCommand, 
			IErrorHandler errorHandler, 
			IStyleUiPreloader styleUiPreloader)
		{
			_bundleProvider = bundleProvider;
			_downloadRemoteResourceCommand = downloadRemoteResourceCommand;
			_errorHandler = errorHandler;
			_styleUiPreloader = styleUiPreloader;
		}

		public async Task ExecuteAsync(DailyTabModel dailyTabModel, CancellationToken token)
		{
			var tiles = dailyTabModel.DailyTileModels;
			// The iterator yields four tasks per tile, so 3 tiles give 12 tasks. Each async method
			// starts when Task.WhenAll enumerates the sequence, so all of them run concurrently.
			var tasks = tiles.SelectMany(t => GetPreloadTileBundles(t, token));
			await Task.WhenAll(tasks);
			if (token.IsCancellationRequested)
			{
				return;
			}

			// Runs only after every task has finished, so each tile's context already holds all of
			// its failures.
			tiles.ForEach(HandleTileErrorsIfAny);
		}

		private IEnumerable<Task> GetPreloadTileBundles(DailyTileModel tile, CancellationToken token)
		{
			yield return PreloadTileBundleAsync(tile, token);
			// Each callback names its field, so the tile's error context says which style UI
			// failed.
			yield return PreloadStyleUiAsync(tile.TitleViewModel, () => AddStyleUiError(tile, nameof(DailyTileModel.TitleViewModel)), token);
			yield return PreloadStyleUiAsync(tile.TargetViewModel, () => AddStyleUiError(tile, nameof(DailyTileModel.TargetViewModel)), token);
			yield return PreloadStyleUiAsync(tile.PromisedRewardViewModel, () => AddStyleUiError(tile, nameof(DailyTileModel.PromisedRewardViewModel)), token);
		}

		private async Task PreloadTileBundleAsync(DailyTileModel tile, CancellationToken token)
		{
			var bundleId = _bundleProvider.GetTileBundle(tile.AssetModel);
			var success = await PreloadBundleAsync(bundleId, token);
			// Skipping failures while cancelled keeps a cancelled preload from marking the tile as
			// failed.
			if (!success && !token.IsCancellationRequested)
			{
				tile.DownloadingContext.AddFailedBundle(bundleId);
			}
		}

		private Task<bool> PreloadBundleAsync(string bundleId, CancellationToken token)
		{
			return _downloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.Default, token);
		}

		private async Task PreloadStyleUiAsync(StyleUiModel styleUi, System.Action addErrorAction, CancellationToken token)
		{
			// A null style UI is skipped and records no error.
			if (styleUi != null)
			{
				var success = await _styleUiPreloader.PreloadAsync(styleUi, false, token);
				if (!success && !token.IsCancellationRequested)
				{
					addErrorAction();
				}
			}
		}

		private void HandleTileErrorsIfAny(DailyTileModel tile)
		{
			// A tile with any recorded failure is reported once, with all its joined messages
			// attached as context.
			if (!tile.DownloadingContext.DownloadedSuccessfully)
			{
				_errorHandler.Handle(new ReportableError(16620, $"Can't load tile {tile.Id} resources")
						.WithErrorContext(new DownloadingQuestTileErrorContext(tile.DownloadingContext)));
			}
		}

		private static void AddStyleUiError(DailyTileModel tile, string fieldName)
		{
			tile.DownloadingContext.AddError($"Can't load styleUi for {fieldName}. Tile id: {tile.Id}");
		}
	}
}
