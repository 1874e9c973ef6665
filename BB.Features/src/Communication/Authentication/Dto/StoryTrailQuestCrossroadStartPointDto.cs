/*
 * Quest start point at a crossroad id.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailQuestCrossroadStartPointDto
    {
        public int crossroadId;
    }
}
