/*
 * Steps context for the new friends center map tutorial, giving steps the overlay, analytics and
 * invitations count repository, plus actions to empty the popup content, close the requests popup
 * and update the user's friends.
 */
using BB.Features.Bsn.Invitations;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.App.Tutorial.Common.Friends.Nfc.Views;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public interface INewFriendsCenterMapTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        INewFriendsCenterMapTutorialOverlayView OverlayView { get; }

        IBingoSocialRelationsAnalytics Analytics { get; }

        IInvitationsCountRepository InvitationsCountRepository { get; }

        void SetEmptyPopupContent();

        void CloseRequestsPopup();

        void UpdateUserFriends();
    }
}
