/*
 * Root obstacle trail payload: skin, trigger strategy string, never-triggered flag, progress map,
 * inventory tools and mini-game state.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailDto
    {
        public string skinName;
        public string triggerStrategy;
        public bool isMinigameNeverTriggered;
        public ObstacleTrailMapDto progressMap;
        public ObstacleTrailToolDto[] inventoryTools;
        public ObstacleTrailMiniGameDto minigame;
    }
}
