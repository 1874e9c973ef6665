/*
 * One won wedge: the wheel it is on, its number and type, a top-wedge flag and the promised
 * reward.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WonWedgeDto
    {
        public WheelType wheelType;
        public int wedgeNumber;
        public bool isTopWedge;
        public WedgeType wedgeType;
        public PromisedRewardDto promisedReward;
    }
}
