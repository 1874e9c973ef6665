/*
 * Quest start point at a road id and position.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailQuestRoadStartPointDto
    {
        public int roadId;
        public int position;
    }
}
