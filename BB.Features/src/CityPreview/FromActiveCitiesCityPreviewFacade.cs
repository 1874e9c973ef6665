/*
 * Decides preview status and launchability from the session's ActiveCities map. A city missing
 * from the map logs an error and counts as neither preview nor launchable. An active non-preview
 * city can always be launched. A preview city can be launched only when the user holds the preview
 * flag that matches its type.
 */
using System;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.CityPreview.Models;
using XLog;

namespace BB.Features.CityPreview
{
    internal class FromActiveCitiesCityPreviewFacade : ICityPreviewFacade
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FromActiveCitiesCityPreviewFacade));
        private readonly GameSession _gameSession;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public FromActiveCitiesCityPreviewFacade(GameSession gameSession, Func<int, ICityFacade> cityFacadeFactory)
        {
            _gameSession = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public bool IsPreview(int cityId) =>
            TryGetActiveCity(cityId, out var city) && city.IsPreview;

        public bool CanLaunch(int cityId)
        {
            if (TryGetActiveCity(cityId, out var city))
            {
                if (city.IsPreview)
                {
                    var cityFacade = _cityFacadeFactory(cityId);
                    // Bingo cities check the bingo flag and every other type checks the slot flag,
                    // e.g. a preview slot city with IsSlotPreviewUser false cannot be launched.
                    return cityFacade.Type == CityType.Bingo
                        ? _gameSession.PreviewInfo.IsBingoPreviewUser
                        : _gameSession.PreviewInfo.IsSlotPreviewUser;
                }

                return true;
            }

            return false;
        }

        private bool TryGetActiveCity(int cityId, out ActiveCity activeCity)
        {
            if (_gameSession.ActiveCities.TryGetValue(cityId, out activeCity))
            {
                return true;
            }

            Log.Error($"Can not find city [id={cityId}] in the list of active");
            return false;
        }
    }
}
