/*
 * A meter change: reward additions plus old and new float readings.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MeterDto
    {
        public RewardDto[] additions;
        public float old_value;
        public float new_value;
    }
}
