/*
 * Stores city progress models in the session's CityLevels, keyed by city id.
 */
using BB.Features.City.Models;
using BB.Features.Communication;
using System.Collections.Generic;

namespace BB.Features.City
{
    /// <summary>
    /// The <see cref="ICityProgressHandler"/> implementation.
    /// </summary>
    class CityProgressHandler : ICityProgressHandler
    {
        readonly GameSession _gameSession;
        
        public CityProgressHandler(GameSession gameSession)
        {
            _gameSession = gameSession;
        }
        
        public void HandleCityProgress(int cityId, CityProgressModel cityProgress)
        {
            // Indexer assignment replaces any earlier progress for the same id, so the last update
            // wins.
            _gameSession.CityLevels[cityId] = cityProgress;
        }

        public void HandleCityProgress(Dictionary<int, CityProgressModel> cityProgresses)
        {
            // Each pair goes through the single-city overload, with the same overwrite rule.
            foreach (var pair in cityProgresses)
            {
                HandleCityProgress(pair.Key, pair.Value);
            }
        }
    }
}
