/*
 * Picks the island the world map opens on and keeps the scroll position between visits. At
 * construction the index comes from the island holding the last played city, else the last
 * unlocked city, else 0, and the offset starts at 0. The islands controller later reads and
 * overwrites both properties.
 */
using BB.Features;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.Models;

namespace BB.App.Facelift.World
{
    internal class IslandOffsetHolder : IIslandOffsetHolder, IAuthScopeInitializer
    {
        public IslandOffsetHolder(GameSession gameSession, IIslandFacade facade)
        {
            SetInitialOffset(gameSession, facade);
        }

        public int Index { get; set; }

        public float Offset { get; set; }

        private void SetInitialOffset(GameSession session, IIslandFacade facade)
        {
            GameInfoModel info = session.GameInfo;
            int lastPlayedCityId = info.LastPlayedBingoCityId;
            int lastUnlockedCityId = info.LastUnlockedBingoCityId;
            // The || short-circuits, so the last unlocked city is looked up only when the last
            // played city maps to no island.
            if (facade.TryGetIslandByCityId(lastPlayedCityId, out IslandModel model) || 
                facade.TryGetIslandByCityId(lastUnlockedCityId, out model))
            {
                Index = model.Index;
            }
            else
            {
                Index = 0;
            }

            Offset = 0;
        }
    }
}
