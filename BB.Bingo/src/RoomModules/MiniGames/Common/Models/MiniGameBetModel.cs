/*
 * One bet option. BetId goes into step requests, Cost and Currency feed CheckBalance, and Prizes
 * limits which step rewards are accepted.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
    public class MiniGameBetModel
    {
        public int BetId;
        public int Cost;
        public RewardType Currency;
        public RewardModel[] Prizes;
    }
}
