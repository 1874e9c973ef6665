/*
 * Decides whether the wheel-of-offers wheel can be shown for a city, shows it through a
 * WheelController, and packages the player's choice for later processing. The checks run in order:
 * the city must exist, it must be listed in the session's active cities, and the provider's model
 * must be active with a valid wheel result. Failing any check returns
 * WheelOfOfferResultParams.None. The endpoints and wheel id are read from the provider's model at
 * that moment and go into both the controller parameters and the returned params.
 */
using System.Diagnostics;
using System.Threading.Tasks;

using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.WheelOfOffers.Controller;
using BB.Features.WheelOfOffers.Models;
using BB.Features.WheelOfOffers.Views;

using XLog;

namespace BB.Features.WheelOfOffers.Infra
{
    public class WheelOfOffersDisplayWheelAndPopupCommand : IWheelOfOffersDisplayWheelAndPopupCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(WheelOfOffersDisplayWheelAndPopupCommand));

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly GameSession _gameSession;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IWheelOfOffersDataProvider _dataProvider;

        public WheelOfOffersDisplayWheelAndPopupCommand(
            IWheelOfOffersDataProvider dataProvider,
            ICreateControllerCommand createControllerCommand,
            GameSession gameSession,
            ICitiesRepository citiesRepository)
        {
            _createControllerCommand = createControllerCommand;
            _gameSession = gameSession;
            _citiesRepository = citiesRepository;
            _dataProvider = dataProvider;
        }

        public async Task<WheelOfOfferResultParams> ExecuteAsync(ControllerBase parent, int cityId, IViewContext viewContext = null)
        {
            var city = _citiesRepository.Get(cityId);
            if (city == null)
            {
                Log.Error("Trying to start WheelOfOffers in non-existing city.");
                // A missing city is treated as a programming error: the code logs, breaks into the
                // debugger, and still returns None so that callers can proceed.
                Debugger.Break();

                return WheelOfOfferResultParams.None;
            }

            var wooActiveCities = _gameSession.GameInfo.WooActiveCities;
            if (!wooActiveCities.Contains(cityId))
                return WheelOfOfferResultParams.None;

            var wheelOfOffers = _dataProvider.WheelOfOffers;
            if (!wheelOfOffers.IsActive || wheelOfOffers.WheelResult == null || !wheelOfOffers.WheelResult.IsValid)
                return WheelOfOfferResultParams.None;

            // The city's collection items are handed to the controller alongside the wheel data.
            var collection = _gameSession.Collections[cityId];
            var controllerParams = new WheelController.Parameters
            {
                Data = wheelOfOffers.WheelResult,
                CityId = cityId,
                CityTierId = wheelOfOffers.WheelResult.TierId,
                CityCollectionItems = collection.Items,
                AcceptEndpoint = wheelOfOffers.AcceptEndpoint,
                DeclineEndpoint = wheelOfOffers.DeclineEndpoint,
                SkipEndpoint = wheelOfOffers.SkipEndpoint
            };

            var wheelResult = await _createControllerCommand.CreateAndAddControllerAsync<WheelController, WheelController.Parameters, WheelOfOffersResult>(parent, controllerParams, viewContext: viewContext);
            // An incomplete controller result also yields None, so the process command does
            // nothing. Otherwise the controller's chosen result is returned with the wheel id.
            return wheelResult.IsCompleted ? new WheelOfOfferResultParams
            {
                WheelId = wheelOfOffers.WheelResult.WheelId,
                AcceptEndpoint = wheelOfOffers.AcceptEndpoint,
                DeclineEndpoint = wheelOfOffers.DeclineEndpoint,
                SkipEndpoint = wheelOfOffers.SkipEndpoint,
                WheelResult = wheelResult.Result
            } : WheelOfOfferResultParams.None;
        }
    }
}
