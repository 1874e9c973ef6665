/*
 * Mini-game state for the obstacle trail: tutorial flag and duration, collected item count,
 * starting and dropped tools, and the trails played.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailMiniGameDto
    {
        public bool isTutorialShouldBeShown;
        public int tutorialDisplayDuration;
        public int collectedItemsAmount;
        public ObstacleTrailToolDto[] initialInventoryTools;
        public ObstacleTrailToolDto[] droppedTools;
        public ObstacleTrailGameDto[] trails;
    }
}
