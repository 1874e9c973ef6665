/*
 * Lists the PickGameRewardType values that count as paying rewards; reward types not listed in
 * Collection are not included.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using BB.Slots.Features.PickGames.Common.Models;

    internal class PayingRewardTypes
    {
        public static readonly PickGameRewardType[] Collection = 
        {
            PickGameRewardType.Coins,
            PickGameRewardType.Credits,
            PickGameRewardType.Credit,
            PickGameRewardType.Powerups
        };
    }
}
