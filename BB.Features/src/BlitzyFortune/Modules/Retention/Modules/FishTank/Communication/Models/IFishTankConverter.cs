using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models
{
    /// <summary>
    /// Validates the fish tank payloads; invalid input throws ArgumentException instead of
    /// returning a partial model.
    /// </summary>
    internal interface IFishTankConverter
    {
        /// <exception cref="System.ArgumentException">Throws when validation of the dto fails</exception>
        FishTankStateModel ConvertFishTankState(FishTankStateDto fishTankStateDto);

        /// <exception cref="System.ArgumentException">Throws when validation of the dto fails</exception>
        FishTankProgressModel ConvertFishTankProgress(FishTankProgressDto fishTankProgressDto);
    }
}
