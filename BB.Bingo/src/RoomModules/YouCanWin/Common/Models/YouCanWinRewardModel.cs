/*
 * Flattens one mode's reward data from the server into a mode number and an array of credits per
 * place.
 */
using BB.Bingo.Room.Common.Communication.Models;

namespace BB.Bingo.RoomModules.YouCanWin.Common.Models
{
    internal class YouCanWinRewardModel
    {
        public readonly int Mode;
        public readonly int[] Rewards;

        public YouCanWinRewardModel(ModeRewardDataModel dataModel)
        {
            Mode = dataModel.mode;
            // Indexes 0 to 2 hold first, second and third place; index 3 holds the amount for
            // every other place.
            Rewards = new int[]
                      {
                          dataModel.credits_1st,
                          dataModel.credits_2nd,
                          dataModel.credits_3rd,
                          dataModel.credits_others
                      };
        }
    }
}
