/*
 * Quest item placed at a crossroad id.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailQuestCrossroadItemDto
    {
        public int crossroadId;
    }
}
