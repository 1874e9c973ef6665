/*
 * Outcome of one step. HasRewards is false when Rewards is null or empty.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
    public class MiniGameStepModel
    {
        public string[] View;
        public int[] WinningSymbols;
        public RewardModel[] Rewards;
        
        public bool HasRewards => Rewards?.Length > 0;
    }
}
