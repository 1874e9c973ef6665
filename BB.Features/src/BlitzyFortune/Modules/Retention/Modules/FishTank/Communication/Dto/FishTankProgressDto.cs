/*
 * Carries the before-and-after tank size and fish count as received, for FishTankConverter to turn
 * into a FishTankProgressModel.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Dto
{
    internal class FishTankProgressDto
    {
        public FishTankSize previousSize;
        public FishTankSize currentSize;
        public int previousFishCount;
        public int currentFishCount;
    }
}
