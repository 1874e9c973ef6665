/*
 * Milestone state on the map: objectives, state and type strings, progress against a threshold,
 * and a reward type.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MapMilestoneDataDto
    {
        public MapMilestoneObjectiveDto[] objectives;
        public string state;
        public string type;
        public int current_progress;
        public int threshold;
        public int reward_type;
    }
}
