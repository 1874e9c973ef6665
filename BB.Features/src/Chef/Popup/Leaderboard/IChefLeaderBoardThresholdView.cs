/*
 * Content view set up with chef points, their threshold, the user name and avatar.
 */
using BB.Assets;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal interface IChefLeaderBoardThresholdView : IContentView
    {
        void Setup(int chefPoints, int chefPointsThreshold, string userName, UserAvatarViewModel userAvatarModel);
    }
}
