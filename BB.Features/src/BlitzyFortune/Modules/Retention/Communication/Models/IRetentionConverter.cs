using BB.Features.BlitzyFortune.Modules.Retention.Communication.Dto;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    /// <summary>
    /// Validates the retention payloads and maps them to models; invalid input throws rather than
    /// returning null.
    /// </summary>
    internal interface IRetentionConverter
    {
        /// <exception cref="System.ArgumentException">Throws when validation of the dto fails</exception>
        RetentionModel ConvertRetention(RetentionDto retentionDto);

        /// <exception cref="System.ArgumentException">Throws when validation of the dto fails</exception>
        FishGiftModel ConvertFishGift(FishGiftDto fishGiftDto);
    }
}
