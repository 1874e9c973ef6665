/*
 * Loads one city's assets through a loader that the factory creates on each call, and skips the
 * work when the assets are already loaded. The progress callback is attached only for the download
 * and is removed in finally, even if the load throws. After the download, a cancelled token gives
 * false with no event and no error. Success sends CITY_RES_DOWNLOADED with the seconds since app
 * start. Failure reports an error whose code depends on the city type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using EventStream;
using DownloadSettings = BB.Features.Resources.Remote.Models.DownloadSettings;

namespace BB.Features.City.LoadAssets
{
    public class LoadCityAssetsCommand : ILoadCityAssetsCommand
    {
        private readonly IEventStream _eventStream;
        private readonly IErrorHandler _errorHandler;
        private readonly Func<int,ICityAssetsLoader> _cityAssetsLoaderFactory;
        
        public LoadCityAssetsCommand(
            IEventStream eventStream,
            IErrorHandler errorHandler,
            Func<int,ICityAssetsLoader> cityAssetsLoaderFactory)
        {
            _eventStream = eventStream;
            _errorHandler = errorHandler;
            _cityAssetsLoaderFactory = cityAssetsLoaderFactory;
        }

        public async Task<bool> ExecuteAsync(
            int cityId,
            CityType cityType,
            Action<float> progressChangedDelegate,
            IViewContext viewContext,
            CancellationToken token)
        {
            ICityAssetsLoader loader = _cityAssetsLoaderFactory.Invoke(cityId);
            // Returning early here sends no event and never attaches the progress delegate.
            if (loader.AreAssetsLoaded())
            {
               return true;
            }
            
            if (progressChangedDelegate != null)
            {
                loader.ProgressChanged += progressChangedDelegate;
            }

            bool success;
            try
            {
                success = await loader.LoadAssetsAsync(DownloadSettings.Default, viewContext, token);
            }
            finally
            {
                if (progressChangedDelegate != null)
                {
                    loader.ProgressChanged -= progressChangedDelegate;   
                }
            }

            // This check runs after the load result is known, so a cancelled load returns false
            // even if it succeeded, and nothing is sent or reported.
            if (token.IsCancellationRequested)
            {
                return false;
            }
        
            if (success)
            {
                // SendAsync is not awaited, so the method returns without waiting for the event to
                // be sent.
                _eventStream.SendAsync(GeneratedEvents.CITY_RES_DOWNLOADED(cityId, (float)Time.SinceAppStart.TotalSeconds));
            }
            else
            {
                string errorMessage = $"Can not load city [{cityId}] resources.";
                _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(Errors.GetCityResourcesLoadErrorCode(cityType), errorMessage));
            }
            
            return success;
        }
    }
}
