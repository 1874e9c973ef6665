/*
 * Leaderboard preview banner that raises Clicked. It is set up as a threshold view, a preview of
 * user view models or a tutorial view, or shown as disabled, and StartLightSwipe plays a light
 * swipe.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal interface ILeaderBoardPreviewBannerView : IContentView
    {
        event Action Clicked;
        
        void SetupAsThresholdView(int chefPoints, int chefPointsThreshold, string userName, UserAvatarViewModel userAvatarModel);
        void SetupAsPreviewView(IList<LeaderBoardUserViewModel> viewModels);
        void SetupAsTutorialView();
        void SetLeaderBoardFeatureDisabled();
        void StartLightSwipe();
    }
}
