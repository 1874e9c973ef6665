/*
 * Creates the new friends center's views. Nineteen Create methods are synchronous: eleven return
 * I-prefixed interfaces for screens, popups and tooltips, and eight return ...TemplateView types
 * for list elements. Only the join-to-friends tooltip is created asynchronously under a token, and
 * it comes wrapped in an OperationResult that callers unwrap.
 */
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Bsn.Shared.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bsn.Nfc
{
    public interface INewFriendsCenterViewsFactory
    {
        INewFriendsCenterAddFriendsView CreateAddFriendsView();

        INewFriendsCenterRallyFriendsPopup CreateRallyPopup();

        NewFriendsCenterRallyFriendTemplateView CreateRallyTemplateView();

        INewFriendsCenterLoadingBarView CreateLoadingBarView();

        IRallyInfoTooltip CreateRallyInfoTooltip();

        NewFriendsCenterInvitationElementTemplateView CreateNewFriendsCenterInvitationElementTemplateView();

        INewFriendsCenterView CreateNewFriendsCenterView();

        NewFriendsCenterFriendTemplateView CreateNewFriendsCenterFriendTemplateView();

        INewFriendsCenterRequestsView CreateNewFriendsCenterRequestsView();

        /// <summary>
        /// The only synchronous creator that takes an argument, a
        /// NewFriendCenterFriendDialogConfirmationType.
        /// </summary>
        INewFriendsCenterFriendDialogView CreateFriendInfoDialogView(NewFriendCenterFriendDialogConfirmationType confirmationTooltipType);

        IMiztyTooltipView CreateMitzyTooltipView();

        IMiztyTooltipContentView CreateMitzyTooltipContentView();

        INewFriendsCenterJoinTooltip CreateNewFriendsCenterJoinTooltip();

        FriendsCenterInvitationSeparatorTemplateView CreateFriendsCenterInvitationSeparatorTemplateView();

        FriendsCenterInvitationHeaderTemplateView CreateFriendsCenterInvitationHeaderTemplateView();

        FriendsCenterMoreFriendsTemplateView CreateFriendsCenterMoreFriendsTemplateView();

        FriendsCenterNoRequestsTemplateView CreateNoRequestsTemplateView();

        NewFriendsCenterSocialButtonTemplateView CreateSocialButtonTemplateView();

        INfcFriendNotInCityPopup CreateNfcFriendNotInCityPopup();

        Task<OperationResult<INewFriendsCenterJoinFriendTooltip>> CreateJoinToFriendsTooltipAsync(CancellationToken token);
    }
}
