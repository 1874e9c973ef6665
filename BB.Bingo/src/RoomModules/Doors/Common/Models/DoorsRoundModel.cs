/*
 * Holds a Doors round's card items and round bar. It also keeps the first reward-container reward
 * found in the bar's current progress rewards, if there is one.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Doors.Common.Models
{
    public class DoorsRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly RoundBarModel RoundBar;

        public bool HasRewardContainer => RewardContainer != null;
        public RewardModel RewardContainer { get; }

        public DoorsRoundModel(IReadOnlyCollection<RoundItemsModel> itemsOnCards, RoundBarModel roundBar)
        {
            ItemsOnCards = itemsOnCards;
            RoundBar = roundBar;
            // RoundBar must not be null, but a null reward list gives a null container. If there
            // is no RewardContainer entry, HasRewardContainer is false; with several, only the
            // first is kept.
            RewardContainer = RoundBar.CurrentProgressBarReward?
                .FirstOrDefault(s => s.Type == RewardType.RewardContainer);
        }
    }
}
