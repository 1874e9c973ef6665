/*
 * A road with id, from and to, length, type, completion flag and milestones.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailRoadDto
    {
        public int id;
        public int from;
        public int to;
        public int length;
        public int type;
        public bool isCompleted;
        public StoryTrailMilestoneDto[] milestones;
    }
}
