/*
 * Quest item at a road id and position.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailQuestRoadItemDto
    {
        public int roadId;
        public int position;
    }
}
