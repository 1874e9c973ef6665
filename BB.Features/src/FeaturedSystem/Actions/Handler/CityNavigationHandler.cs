/*
 * Turns link actions into city loads. A numeric destination, or one of two named keys resolved
 * from the session's deeplink data, yields a city id. GetLinkAction checks that id against static
 * city data, maps it to an external id and sends it up the controller tree as a
 * LoadCityAsyncEvent. Invalid or unknown ids are logged and give the not-handled result, with no
 * event sent.
 */
using System;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.FeaturedSystem.Actions.Model;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	internal class CityNavigationHandler : ICityNavigationHandler
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(CityNavigationHandler));
		/// <summary>
		/// These are the only destination keys NavigateToDynamicCity accepts.
		/// </summary>
		private const string GeneralLastPlayedCity = "general_last_played_city";
		private const string LastPlayedNotCompletedCity = "last_played_not_completed_city";

		private readonly ICityMapper _cityMapper;
		private readonly GameSession _gameSession;
		private readonly IStaticDataRepository _staticDataRepository;

		public CityNavigationHandler(ICityMapper cityMapper, GameSession gameSession, IStaticDataRepository staticDataRepository)
		{
			_cityMapper = cityMapper;
			_gameSession = gameSession;
			_staticDataRepository = staticDataRepository;
		}

		public LinkActionHandlingResult NavigateToConcreteCity(ControllerBase controller, GameLinkAction action)
		{
			// A destination such as "12" parses to city 12. Anything non-numeric is logged and
			// returns not handled, and no event is dispatched.
			if (!int.TryParse(action.Destination, out int cityId))
			{
				Log.Warn($"CityId: {action.Destination} has invalid value.");
				return LinkActionHandlingResult.NotHandledResult;
			}

			return GetLinkAction(controller, cityId);
		}

		public LinkActionHandlingResult NavigateToDynamicCity(ControllerBase controller, GameLinkAction action)
		{
			switch (action.Destination)
			{
				case LastPlayedNotCompletedCity:
					return GetLinkAction(controller, _gameSession.GameInfo.DeeplinkDataModel.LastPlayedNotCompletedCity);

				case GeneralLastPlayedCity:
					return GetLinkAction(controller, _gameSession.GameInfo.DeeplinkDataModel.GeneralLastPlayedCity);

				// Any other key throws ArgumentOutOfRangeException instead of returning the
				// not-handled result.
				default:
					throw new ArgumentOutOfRangeException(nameof(action.Destination), action.Destination, null);
			}
		}

		private LinkActionHandlingResult GetLinkAction(ControllerBase controller, int cityId)
		{
			// The id is checked in its incoming form, before mapping, so the static city data is
			// looked up by incoming ids.
			if (!_staticDataRepository.City.ContainsKey(cityId))
			{
				Log.Warn($"CityId: {cityId} doesn`t exists.");
				return LinkActionHandlingResult.NotHandledResult;
			}

			var externalCityId = _cityMapper.MapIncomingId(cityId);
			var loadCityEvent = new LoadCityAsyncEvent(externalCityId);
			// The event is dispatched here, before the result is returned. The returned delegate
			// only waits for that event's result, and the parent popup is interrupted.
			controller.DispatchBubblingEvent(loadCityEvent);
			return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () => loadCityEvent.WaitForResultAsync());
		}
	}
}
