/*
 * The human player in the round, holding a profile and the bingo rewards won so far.
 * FtueRoundModel adds up this list for its bingo coins, credits and XP.
 */
using System.Collections.Generic;
using BB.Features.User.Models;

namespace BB.Features.FtueRound.Models
{
    public class FtueUser : FtuePlayerBase
    {
        public readonly UserProfileModel UserProfile;
        public readonly IList<FtueBingoReward> WonBingoRewards;

        public FtueUser(int index, string state, UserProfileModel userProfile) : base(index, state)
        {
            UserProfile = userProfile;
            WonBingoRewards = new List<FtueBingoReward>();
        }

        public void WinBingoReward(FtueBingoReward bingoReward)
        {
            // Appends with no duplicate check, so winning the same reward twice counts it twice in
            // the totals.
            WonBingoRewards.Add(bingoReward);
        }
    }
}
