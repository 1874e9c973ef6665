/*
 * Carries the current tank size and fish count, which FishTankConverter turns into a
 * FishTankStateModel.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Dto
{
    internal class FishTankStateDto
    {
        public FishTankSize size;
        public int fishCount;
    }
}
