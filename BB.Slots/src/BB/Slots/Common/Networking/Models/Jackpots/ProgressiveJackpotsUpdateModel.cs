/*
 * Groups several jackpot update models in one array.
 */
namespace BB.Slots.Common.Networking.Models.Jackpots
{
    public class ProgressiveJackpotsUpdateModel
    {
        public ProgressiveJackpotUpdateModel[] Jackpots;
    }
}
