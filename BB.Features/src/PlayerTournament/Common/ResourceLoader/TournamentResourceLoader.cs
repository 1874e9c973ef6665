/*
 * Makes sure the remote resources for a tournament theme, and optionally a badge, are available.
 * It first preloads the external resources checkpoint; if that fails it logs, shows an error popup
 * and returns false without downloading anything. Otherwise it expands the theme's path templates,
 * adds the badge scene, and downloads everything concurrently. The result is true only when every
 * download succeeds; on failure it logs and shows the same error popup.
 */
namespace BB.Features.PlayerTournament.Common.ResourceLoader
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.ErrorHandling;
    using BB.Features.Resources.Loader;
    using BB.Features.Resources.Remote.Commands;
    using BB.Features.Resources.Remote.Models;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using PackageAttributes;
    using XLog;

    internal class TournamentResourceLoader : ITournamentResourceLoader
    {
        /// <summary>
        /// Error code passed to the error popup for both the preload failure and the download
        /// failure.
        /// </summary>
        private const int ResourcesLoadingErrorCode = 15001;

        private static readonly Logger Log = LogManager.Default.GetLogger("TournamentResourceLoader");

        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;

        public TournamentResourceLoader(IShowErrorPopupCommand showErrorPopupCommand,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IPreloadResourcesCommand preloadResourcesCommand)
        {
            _showErrorPopupCommand = showErrorPopupCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _preloadResourcesCommand = preloadResourcesCommand;
        }

        public async Task<bool> DownloadAllResourcesAsync(int themeId, int? badgeId, IViewContext viewContext, CancellationToken cancellationToken)
        {
            //before downloading tournament resources we need to make sure if external resources are loaded
            if (!await _preloadResourcesCommand.ExecuteAsync(Checkpoints.ExternalResources, viewContext, cancellationToken))
            {
                await ShowErrorPopupAsync("External resources not loaded", viewContext, cancellationToken);
                return false;
            }

            // Entries ending in "/" name whole folders, while the others name single scene or
            // sound objects. For example, themeId 7 turns the buttons entry into
            // "dynamic/features/tournament/themes/7/buttons/". The resolver also builds paths
            // under fd_icon, fd_icon_facelift and bingo_inflow, and none of these folders is in
            // this list.
            var tournamentPaths = new[]
            {
                "dynamic/features/tournament/themes/{0}/board_background/",
                "dynamic/features/tournament/themes/{0}/top_background/",
                "dynamic/features/tournament/themes/{0}/buttons/",
                "dynamic/features/tournament/themes/{0}/places/",
                "dynamic/features/tournament/themes/{0}/user_line/",
                "dynamic/features/tournament/themes/{0}/scroll/",
                "dynamic/features/tournament/themes/{0}/back_timer/",
                "dynamic/features/tournament/themes/{0}/main_bg/",
                "dynamic/features/tournament/themes/{0}/separate_line/",
                "dynamic/features/tournament/themes/{0}/tournament_item/",
                "dynamic/features/tournament/themes/{0}/item_value/",
                "dynamic/features/tournament/themes/{0}/logo/scene.object",
                "dynamic/features/tournament/themes/{0}/particle/scene.object",
                "dynamic/features/tournament/themes/{0}/paytable/",
                "dynamic/features/tournament/themes/{0}/sounds/sound.object",
                "dynamic/features/tournament/themes/{0}/tooltips/"
            }
                .Select(pf => string.Format(pf, themeId)).ToList();

            // Uses the same badge path that TournamentResourcePathResolver.ResolveBadgeViewPath
            // builds.
            if (badgeId != null)
            {
                tournamentPaths.Add($"dynamic/features/tournament/badges/{badgeId}/scene.object");
            }

            // Each path is turned into a content node key, and all downloads start together.
            // WhenAll waits for every one of them, and All yields false if any single download
            // returned false.
            var loadingResult = (await Task.WhenAll(tournamentPaths
                    .Select(ResourceMetadataUtils.GetContentNodeKey)
                    .Select(p => _downloadRemoteResourceCommand.DownloadAsync(p, DownloadSettings.Default, cancellationToken))))
                .All(r => r);

            // The error popup is awaited before false is returned; the success path shows nothing.
            if (!loadingResult)
            {
                await ShowErrorPopupAsync($"Dynamic resources not loaded. themeId:[{themeId}]", viewContext, cancellationToken);
            }

            return loadingResult;
        }

        /// <summary>
        /// Logs the detailed message, but the popup gets only the fixed error code; the returned
        /// task lets callers wait until the popup is done.
        /// </summary>
        private Task ShowErrorPopupAsync(string message, IViewContext viewContext, CancellationToken cancellationToken)
        {
            Log.Error(message);
            return _showErrorPopupCommand.ExecuteAsync(ResourcesLoadingErrorCode, viewContext, cancellationToken);
        }
    }
}
