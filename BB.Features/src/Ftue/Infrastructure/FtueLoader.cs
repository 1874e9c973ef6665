/*
 * Loads the assets the tutorial needs: the assets of a given city, or the map tutorial bundle.
 * Both go through DownloadAsync, which repeats the download until it reports success or the token
 * is cancelled.
 */
using BB.Controllers;
using BB.Features.City.LoadAssets;
using BB.Features.City.Models;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Ftue.Infrastructure
{
    public class FtueLoader : IFtueLoader
    {
        private readonly ILoadCityAssetsCommand _loadCityAssetsCommand;
        private readonly IDownloadRemoteResourceCommand _resourceCommand;
        private readonly IFtueResourcesPathResolver _pathResolver;

        public FtueLoader(
            ILoadCityAssetsCommand loadCityAssetsCommand,
            IDownloadRemoteResourceCommand resourceCommand,
            IFtueResourcesPathResolver pathResolver)
        {
            _loadCityAssetsCommand = loadCityAssetsCommand;
            _resourceCommand = resourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<bool> LoadTutorialCityAssetsAsync(int cityId, IViewContext viewContext, CancellationToken token)
        {
            // Loads the assets of the given city as a Bingo city type, passing null for the third
            // argument.
            return DownloadAsync(
                () => _loadCityAssetsCommand.ExecuteAsync(cityId, CityType.Bingo, null, viewContext, token),
                token);
        }

        public Task<bool> LoadLobbyTutorialAsync(IViewContext viewContext, CancellationToken token)
        {
            // Downloads the bundle whose id comes from the path resolver's MapTutorialBundleId.
            return DownloadAsync(
                () => _resourceCommand.DownloadAsync(_pathResolver.MapTutorialBundleId, DownloadSettings.Default, viewContext, token),
                token);
        }

        /// <summary>
        /// Retries immediately, with no delay and no attempt limit. Cancellation is checked only
        /// after an attempt finishes, and it makes the method return false even if that last
        /// attempt succeeded. For example, attempts returning false, false, true give true after
        /// three calls. An exception from downloadFunc ends the loop and propagates out of the
        /// returned task.
        /// </summary>
        private static async Task<bool> DownloadAsync(Func<Task<bool>> downloadFunc, CancellationToken token)
        {
            bool isDownloaded;

            do
            {
                isDownloaded = await downloadFunc.Invoke();

                if (token.IsCancellationRequested)
                {
                    return false;
                }
            } while (!isDownloaded);

            return true;
        }
    }
}
