/*
 * Opens a city by id for a controller. An unlocked city is loaded directly by dispatching
 * LoadCityAsyncEvent. A locked one shows a room-locked popup that offers to play the highest
 * unlocked bingo city instead. The facade factory supplies the lock state, the unlock level and
 * the postcard path. The availability provider supplies both the fallback city and the city for
 * the preceding level, and their names fill the popup.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Events;
using BB.Features.Postcard.Views;
using BB.UI.ShowingBehavior;
using XLog;
using static BB.Features.Postcard.Views.RoomLockedPopupResult;

namespace BB.Features.City
{
    /// <summary>
    /// <see cref="ILoadCityCommand"/> implementation
    /// </summary>
    internal class LoadCityCommand : ILoadCityCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LoadCityCommand));
        
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICityAvailabilityProvider _cityAvailabilityProvider;
        
        public LoadCityCommand(
            Func<int, ICityFacade> cityFacadeFactory, 
            IShowPopupCommand showPopupCommand, 
            ICityAvailabilityProvider cityAvailabilityProvider)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _showPopupCommand = showPopupCommand;
            _cityAvailabilityProvider = cityAvailabilityProvider;
        }
        
        public Task ExecuteAsync(ControllerBase controller, int cityId)
        {
            Log.Debug($"Redirecting to the city {cityId} after inbox redemption received");
            
            // Ids of zero or below are ignored: the returned task is already complete and nothing
            // is dispatched.
            if (cityId <= 0)
            {
                Log.Debug($"Invalid city ID passed - {cityId}");
                
                return Task.CompletedTask;
            }
            
            var cityFacade = _cityFacadeFactory(cityId);

            // The facade is built to read Locked here and, on the locked path, its UnlockLevel and
            // postcard path.
            return cityFacade.Locked
                ? HandleLockedCityAsync(controller, cityId, cityFacade)
                : HandleUnlockedCityAsync(controller, cityId);
        }

        private async Task HandleLockedCityAsync(ControllerBase controller, int cityId, ICityFacade cityFacade)
        {
            Log.Debug("City is locked. Processing the \"Room Locked\" situation");
            // get available bingo city
            var closestAvailableCity = _cityAvailabilityProvider.GetHighestBingoUnlockedCity();
            // Without a fallback city, the popup is skipped and nothing loads.
            if (closestAvailableCity == null)
            {
                Log.Warn($"Couldn't find the closest available city to the city {cityId}");
                
                return;
            }

            Log.Debug($"Closest available city found - {closestAvailableCity.Id}");
            
            // Asks the provider for the city tied to the level before this city's UnlockLevel; its
            // name fills RequiredCityName in the popup.
            var requiredCity = _cityAvailabilityProvider.GetPreviousLevelCity(cityFacade.UnlockLevel);
            Log.Debug($"City required to unlock {cityId} - {requiredCity.Id}");
            
            // The popup shows the locked city's postcard next to the names of the fallback and
            // required cities.
            var popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IRoomLockedPopup, RoomLockedPopupResult>(
                controller,
                s =>
                {
                    s.PostcardUri = cityFacade.PostcardAssetPath;
                    s.ContinuePlayCityName = closestAvailableCity.Name;
                    s.RequiredCityName = requiredCity.Name;
                },
                ShowingBehaviors.DefaultNoTapOutside);

            Log.Debug($"{nameof(IRoomLockedPopup)} result received");
            
            // Only a completed Play result loads anything, and it loads the fallback city, not the
            // requested locked one; any other result ends the command.
            if(popupResult.IsCompleted && popupResult.Result == Play) {
                Log.Debug($"Result = {Play}. Loading the city {closestAvailableCity.Id}");
                
                await controller.DispatchAsyncEventAsync(
                    new LoadCityAsyncEvent(closestAvailableCity.Id));
            }
        }

        private Task HandleUnlockedCityAsync(ControllerBase controller, int cityId)
        {
            Log.Debug("City is unlocked. Loading city...");

            return controller.DispatchAsyncEventAsync(new LoadCityAsyncEvent(cityId));
        }
    }
}
