/*
 * Shows the free-round popup for one city and finishes with the popup's result. The constructor
 * builds the city facade from the parameters' city id, and OnInitialize cancels when no facade
 * comes back. OnStart opens the popup without tap-outside dismissal and fills it through
 * SetupPopup. It then completes with the popup's result or cancels. The popup shows the city's
 * name, postcard, lock state and remaining time, and for a locked city also the name of the city
 * returned for its unlock level.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityFreeRounds.Views;
using BB.UI.ShowingBehavior;
using Core.Events;
using XLog;

namespace BB.Features.CityFreeRounds
{
    public class BingoRoundReceivedController : ControllerWithResultBase<FreeRoundPopupResult>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BingoRoundReceivedController));

        private readonly BingoRoundReceivedControllerParameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICityAvailabilityProvider _cityAvailabilityProvider;
        private readonly ICityFacade _cityFacade;

        public BingoRoundReceivedController(BingoRoundReceivedControllerParameters parameters,
            IShowPopupCommand showPopupCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            ICityAvailabilityProvider cityAvailabilityProvider)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _cityFacade = cityFacadeFactory(parameters.CityId);
            _cityAvailabilityProvider = cityAvailabilityProvider;
        }

        protected override void OnInitialize()
        {
            // SetupPopup reads the facade without a null check, so a missing facade is turned into
            // a cancellation here.
            if (_cityFacade == null)
            {
                Log.Debug($"Unable to resolve city facade for city {_parameters.CityId}");
                Cancel();
            }
        }

        protected override async void OnStart()
        {
            Log.Debug("Showing Free Round popup");
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IFreeRoundPopup, FreeRoundPopupResult>(this,
                    SetupPopup, ShowingBehaviors.DefaultNoTapOutside)
                ;
            // Any popup outcome that is not completed cancels this controller instead of
            // completing it.
            if (result.IsCompleted)
            {
                Log.Debug("Completed");
                Complete(result.Result);
            }
            else
            {
                Log.Debug("Canceled");
                Cancel();
            }
        }

        private void SetupPopup(IFreeRoundPopup popup)
        {
            Log.Debug("Setting up Free Round popup");

            popup.CityName = _cityFacade.Name;
            popup.PostcardUri = _cityFacade.PostcardAssetPath;
            popup.IsCityLocked = _cityFacade.Locked;

            // Clamped at zero so an expired round shows no negative time, e.g. expiration 1000 and
            // now 1200 gives 0, not -200.
            popup.RemainingTime = Math.Max(_parameters.DateExpiration - Time.UnixTimestamp, 0);
            if (_cityFacade.Locked)
            {
                Log.Debug("City is locked");
                // Only for a locked city: the city returned for the locked city's unlock level
                // supplies the name shown as the requirement.
                var cityModel = _cityAvailabilityProvider.GetPreviousLevelCity(_cityFacade.UnlockLevel);
                popup.RequiredCityName = cityModel.Name;
            }
        }

        protected override void OnStop()
        {
        }


        protected override void OnDispose()
        {
        }
    }
}
