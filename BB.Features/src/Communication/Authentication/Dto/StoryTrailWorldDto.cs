/*
 * Crossroads and roads of the story world.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailWorldDto
    {
        public StoryTrailCrossroadDto[] crossroads;
        public StoryTrailRoadDto[] roads;
    }
}
