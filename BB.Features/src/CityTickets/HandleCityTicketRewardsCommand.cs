/*
 * Shows one city ticket popup per ticket city id, one after another, while holding the
 * controller's view lock. Tickets are filtered to available bingo cities that are not bingo-map or
 * tournament cities and not special rooms locked by gradual unlock. The first popup closed with
 * Play now dispatches a CityTicketEvent and ends the run, skipping the rest. A stop request on the
 * controller ends the run at the checks made before locking, after locking and after each popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityTickets.Events;
using BB.Features.CityTickets.Views;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.Stars.Views;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using DynamicConfig;

namespace BB.Features.CityTickets
{
    internal class HandleCityTicketRewardsCommand : IHandleCityTicketRewardsCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly ISceneHolder _sceneHolder;
        private readonly IUiFactory _uiFactory;
        private readonly IGradualUnlockFacade _gradualUnlockFacade;

        public HandleCityTicketRewardsCommand(Func<int, ICityFacade> cityFacadeFactory,
            IShowPopupCommand showPopupCommand,
            IDynamicConfig dynamicConfig,
            ISceneHolder sceneHolder,
            IUiFactory uiFactory,
            IGradualUnlockFacade gradualUnlockFacade)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _showPopupCommand = showPopupCommand;
            _dynamicConfig = dynamicConfig;
            _sceneHolder = sceneHolder;
            _uiFactory = uiFactory;
            _gradualUnlockFacade = gradualUnlockFacade;
        }


        public async Task ExecuteAsync(ControllerBase controller, IEnumerable<int> tickets)
        {
            var cancelToken = controller.StopToken;
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }

            // The query is lazy, so the facade factory and the filters run only while the foreach
            // below enumerates it, after the view lock is taken. Duplicate ids are not merged, so
            // each copy gets its own popup.
            var cityFacades = from t in tickets
                    select _cityFacadeFactory(t)
                    into cf
                    where cf.City.IsAvailable &&
                          cf.Type == CityType.Bingo &&
                          !cf.City.IsBingoMapCity &&
                          !cf.City.Tournament &&
                          !CheckLockedBonusRoom(cf.City.Category)
                    select cf;

            // The lock is held across all popups and released by the using block on every exit,
            // including the early returns.
            using (var lockedContext = await controller.ViewContext.LockAsync(cancelToken))
            {
                // Waiting for the lock can outlast a stop request, so cancellation is checked
                // again before any popup is shown.
                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }

                var noRedirect = _dynamicConfig
                    .GetArrayOf<int>("city_ticket:no_redirect");

                foreach (var cityFacade in cityFacades)
                {
                    var city = cityFacade.City;
                    // Cities listed in the city_ticket:no_redirect config get no Play now button,
                    // e.g. with the list [12], city 12 shows a single button.
                    var showPlayNow = !noRedirect.Contains(city.Id);
                    // The Play Bingo label is used only when the current scene is neither the
                    // bingo view nor the bingo map.
                    var setBingoLabel = cityFacade.Type == CityType.Bingo &&
                                        SceneType.BingoView != _sceneHolder.Scene &&
                                        SceneType.BingoMap != _sceneHolder.Scene;

                    var result = await _showPopupCommand.CreateAndShowPopupAsync<ICityTicketPopup, CityTicketResult>(lockedContext, cancelToken,
                        (ICityTicketPopup popup) =>
                            ConfigureCityTicketPopup(popup, cityFacade, showPlayNow, setBingoLabel));

                    // Checked before the result is read, so a stop during the popup ends the run
                    // without dispatching an event.
                    if (cancelToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // Play later, or any outcome that is not completed, moves on to the next city.
                    if (result.IsCompleted && result.Result == CityTicketResult.PlayNow)
                    {
                        controller.DispatchBubblingEvent(new CityTicketEvent(city.Id, city.Type));
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// SetStarsLayout runs for every city, while the stars view is created and attached only
        /// when the city supports stars.
        /// </summary>
        private void ConfigureCityTicketPopup(ICityTicketPopup popup, ICityFacade cityFacade, bool showPlayNow,
            bool setBingoLabel)
        {
            popup.CityName = cityFacade.Name;
            popup.CityType = cityFacade.Type;
            popup.SetBingoLabel = setBingoLabel;

            popup.TicketUri = cityFacade.SmallPostcardAssetPath;
            popup.ShowPlayNowButton = showPlayNow;

            popup.SetStarsLayout();
            if (cityFacade.SupportsStars)
            {
                var starsView = _uiFactory.Create<IStarsView>();
                starsView.SetInfo(cityFacade.GetStarsProgressInfo());
                popup.SetStarsView(starsView);
            }
        }

        private bool CheckLockedBonusRoom(CityCategory category)
        {
            // Only Special-category cities can be excluded here, and only while gradual unlock
            // reports those rooms as locked.
            return category == CityCategory.Special && _gradualUnlockFacade.AreRoomsLocked(category);
        }
    }
}
