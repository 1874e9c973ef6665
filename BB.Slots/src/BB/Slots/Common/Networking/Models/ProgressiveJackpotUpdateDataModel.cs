/*
 * Wraps an array of progressive jackpot update entries under one field.
 */
using BB.Slots.Common.Networking.Dto.Jackpots;

namespace BB.Slots.Common.Networking.Models
{
    public class ProgressiveJackpotUpdateDataModel
    {
        public ProgressiveJackpotUpdateDto[] jackpots;
    }
}
