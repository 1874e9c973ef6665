/*
 * One map milestone objective with id, position progress, collected and viewed flags, rewards and
 * a type string.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MapMilestoneObjectiveDto
    {
        public int objective_id;
        public int position_progress;
        public bool is_collected;
        public bool is_viewed;
        public RewardDto[] rewards;
        public string type;
    }
}
