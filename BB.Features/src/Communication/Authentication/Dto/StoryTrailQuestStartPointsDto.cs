/*
 * Start points split into road and crossroad entries.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailQuestStartPointsDto
    {
        public StoryTrailQuestRoadStartPointDto[] roadStartPoints;
        public StoryTrailQuestCrossroadStartPointDto[] crossroadStartPoints;
    }
}
