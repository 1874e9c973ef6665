/*
 * Creates the city preloader popup view by asking the resource command to load it from the path
 * resolver's popup path, with default download settings and the caller's token. The command's
 * OperationResult is returned unchanged. The path is built from the skin name, so it needs an
 * active preloader.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.CityPreloader.PreloaderPopup;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
    internal class CityPreloaderViewsFactory : ICityPreloaderViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICityPreloaderPathResolver _pathResolver;

        public CityPreloaderViewsFactory(ICreateResourceCommand createResourceCommand, ICityPreloaderPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<ICityPreloaderPopupView>> CreateCityPreloaderPopupViewAsync(CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<ICityPreloaderPopupView>(_pathResolver.GetCityPreloaderPopupViewPath(), DownloadSettings.Default, token);
    }
}
