/*
 * Maps the fish tank DTOs field by field into read-only models, copying size and counts unchanged.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models
{
    internal class FishTankConverter : IFishTankConverter
    {
        /// <summary>
        /// There is no null check here, so a null DTO throws when its fields are read.
        /// </summary>
        public FishTankStateModel ConvertFishTankState(FishTankStateDto fishTankStateDto)
        {
            return new FishTankStateModel(fishTankStateDto.size, fishTankStateDto.fishCount);
        }

        public FishTankProgressModel ConvertFishTankProgress(FishTankProgressDto fishTankProgressDto)
        {
            // A null progress DTO gives a null model, which callers can treat as no fish tank
            // progress.
            if (fishTankProgressDto == null)
            {
                return null;
            }

            return new FishTankProgressModel(fishTankProgressDto.previousSize,
                fishTankProgressDto.currentSize,
                fishTankProgressDto.previousFishCount,
                fishTankProgressDto.currentFishCount);
        }
    }
}
