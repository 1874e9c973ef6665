/*
 * Opens a city by id. It shows a spinner, checks that the city is known and unlocked, and loads
 * its assets if they are not loaded yet. It then takes the session update lock and asks the
 * controller to dispatch a game start event. Every early stop returns Cancelled, and only the
 * dispatch path returns Completed. The spinner and a child view context, used for asset-loading
 * error popups, stay alive for the whole sequence and are disposed on every return.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.LoadAssets;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.City;
using Core;

namespace BB.Features.Facelift.Common
{
    public class OpenCityCommand : IOpenCityCommand
    {
        private readonly ICityAvailabilityProvider _cityAvailabilityProvider;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ILoadCityAssetsCommand _loadCityAssetsCommand;
        private readonly ICitiesRepository _citiesRepository;

        public OpenCityCommand(
            ICityAvailabilityProvider cityAvailabilityProvider,
            IOverlayFactory overlayFactory,
            ISessionUpdateService sessionUpdateService,
            ILoadCityAssetsCommand loadCityAssetsCommand, 
            ICitiesRepository citiesRepository)
        {
            _cityAvailabilityProvider = cityAvailabilityProvider;
            _overlayFactory = overlayFactory;
            _sessionUpdateService = sessionUpdateService;
            _loadCityAssetsCommand = loadCityAssetsCommand;
            _citiesRepository = citiesRepository;
        }

        public Task<IOperationResult> ExecuteAsync(ControllerBase controller, int cityId, IViewContext viewContext, CancellationToken token)
        {
            // Only CityId is read later in this flow; the rest of the settings, including the
            // fixed "lobby" value and the two nulls, is passed unchanged into the start event.
            var settings = new CityConnectionSettings(cityId, "lobby", null, null);
            return ExecuteInternalAsync(controller, viewContext, settings, token);
        }

        private async Task<IOperationResult> ExecuteInternalAsync(ControllerBase controller, IViewContext viewContext, 
            CityConnectionSettings settings, CancellationToken token)
        {
            // The overlay is shown before any check. Because both usings wrap every return below,
            // the spinner and the popup context are torn down even when the command stops early.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            using (var errorPopupViewContext = viewContext.CreateChild())
            {
                var cityId = settings.CityId;
                var cityType = ResolveCityType(cityId);
                
                // A city missing from the repository list stops the command without a popup,
                // because the asset load never starts.
                if (cityType == CityType.Unknown)
                {
                    return OperationResult.Cancelled;
                }

                var availability = _cityAvailabilityProvider.GetCityAvailability(cityId);
                if (availability.IsLocked)
                {
                    return OperationResult.Cancelled;
                }
                
                // Asset loading only happens when availability reports the assets as missing. Its
                // error popups go into the child context, which is disposed when the command ends.
                if (!availability.AreAssetsLoaded)
                {
                    var success = await _loadCityAssetsCommand.ExecuteAsync(
                        cityId, cityType, null, errorPopupViewContext, token);

                    // The token is checked again after the await because the load can finish
                    // normally even though cancellation was requested while it was running.
                    if (success == false || token.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }
                }

                // The lock is awaited without the token, so cancellation can only be noticed once
                // the lock has been acquired.
                var sessionUpdateLock = await _sessionUpdateService.LockAsync();
                // If cancellation arrives after the lock is taken, the lock is released before
                // returning.
                if (token.IsCancellationRequested)
                {
                    sessionUpdateLock.Dispose();
                    return OperationResult.Cancelled;
                }
                
                // The lock is held until the event dispatch finishes, and it is released even if
                // the dispatch throws.
                using (sessionUpdateLock)
                {
                    await controller.DispatchAsyncEventAsync(new Postcard.GameStartRequestedEvent(settings, cityType));
                    return OperationResult.Completed;
                }
            }
        }

        private CityType ResolveCityType(int cityId)
        {
            // This does a linear scan over the full repository list. If no city matches, the
            // result is Unknown, which makes the caller cancel.
            var city = _citiesRepository.List().FirstOrDefault(c => c.Id == cityId);
            return city?.Type ?? CityType.Unknown;
        }
    }
}
