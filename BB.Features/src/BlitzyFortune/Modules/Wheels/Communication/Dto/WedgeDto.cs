/*
 * One wedge of a wheel configuration: its number, its wedge type and its promised reward.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WedgeDto
    {
        public int number;
        public WedgeType wedgeType;
        public PromisedRewardDto promisedReward;
    }
}
