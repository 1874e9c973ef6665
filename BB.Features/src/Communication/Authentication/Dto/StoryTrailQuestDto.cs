/*
 * Quest state: started and tutorial flags, required and collected item counts, road and crossroad
 * items, rewards, start points and cycle. Item placements come as road positions or crossroad ids.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailQuestDto
    {
        public bool isStarted;
        public bool shouldTutorialPopupBeShown;
        public int requiredItemsCount;
        public int collectedItemsCount;
        public StoryTrailQuestRoadItemDto[] roadItems;
        public StoryTrailQuestCrossroadItemDto[] crossroadItems;
        public RewardDto[] rewards;
        public StoryTrailQuestStartPointsDto startPoints;
        public int cycle;
    }
}
