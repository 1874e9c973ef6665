/*
 * A wheel wedge that can show a long amount, a jackpot mark or a reward icon view.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    interface IJackpotWedgeComponent
    {
        void SetAmount(long amount);
        void SetJackpot();
        void SetRewardIcon(IContentView rewardView);
    }
}
