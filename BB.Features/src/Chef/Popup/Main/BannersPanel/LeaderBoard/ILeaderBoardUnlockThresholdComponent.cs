/*
 * Set up with chef points, the unlock threshold, the user name and avatar.
 */
using BB.Features.User.Avatar.Views;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal interface ILeaderBoardUnlockThresholdComponent
    {
        void Setup(int chefPoints, int chefPointsThreshold, string userName, UserAvatarViewModel userAvatarModel);
    }
}
