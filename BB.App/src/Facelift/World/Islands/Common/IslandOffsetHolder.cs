/*
 * Holds which island to show (Index) and a scroll Offset. Resolve resets both. The constructor
 * records the last unlocked city id and then calls Resolve, so at construction the id has not
 * changed and the fallback branch runs. Later calls jump to the island of a newly unlocked city.
 * Otherwise they prefer the island of the last played city, then the island of the last unlocked
 * city, and finally island 0.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.Facelift.World.Islands;

namespace BB.App.Facelift.World.Islands.Common
{
    internal class IslandOffsetHolder : IIslandOffsetHolder, IAuthScopeInitializer
    {
        private readonly GameSession _gameSession;
        private readonly IIslandFacade _facade;

        /// <summary>
        /// The last unlocked city id seen by Resolve, used to spot a new unlock between calls.
        /// </summary>
        private int _lastUnlockedBingoCityId;

        public IslandOffsetHolder(GameSession gameSession, IIslandFacade facade)
        {
            _gameSession = gameSession;
            _facade = facade;
            
            _lastUnlockedBingoCityId = gameSession.GameInfo.LastUnlockedBingoCityId;

            Resolve();
        }

        public int Index { get; set; }
        public float Offset { get; set; }

        public void Resolve()
        {
            var gameInfo = _gameSession.GameInfo;

            // For example, if 5 was seen and the session now says 6, Index moves to city 6's
            // island. The next call sees 6 again and falls back to the last played city.
            if (_lastUnlockedBingoCityId != gameInfo.LastUnlockedBingoCityId)
            {
                _lastUnlockedBingoCityId = gameInfo.LastUnlockedBingoCityId;

                // If the new city has no island, Index keeps its previous value.
                if (_facade.TryGetIslandByCityId(gameInfo.LastUnlockedBingoCityId, out var newCityWindow))
                {
                    Index = newCityWindow.Index;
                }
            }
            else if (_facade.TryGetIslandByCityId(gameInfo.LastPlayedBingoCityId, out var lastWindow) || _facade.TryGetIslandByCityId(gameInfo.LastUnlockedBingoCityId, out lastWindow))
            {
                Index = lastWindow.Index;
            }
            else
            {
                Index = 0;
            }
            
            // Offset is reset on every path, including when Index is left unchanged.
            Offset = 0f;
        }
    }
}
