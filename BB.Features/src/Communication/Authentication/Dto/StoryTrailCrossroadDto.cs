/*
 * A crossroad id with its milestone and direction.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailCrossroadDto
    {
        public int id;
        public StoryTrailMilestoneDto milestone;
        public StoryTrailDirectionDto direction;
    }
}
