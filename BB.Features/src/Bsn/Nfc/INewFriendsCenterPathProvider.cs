/*
 * Supplies string paths for the new friends center: one tutorial bundle path property and 25
 * getter methods covering views, popups, tooltips, list template elements and two tutorial
 * configs.
 */
namespace BB.Features.Bsn.Nfc
{
    public interface INewFriendsCenterPathProvider
    {
        /// <summary>
        /// The only property; every other member is a method.
        /// </summary>
        string TutorialBundlePath { get; }

        string GetAddFriendsViewPath();

        string GetNfcRallyFriendsPopupPath();

        string GetNfcRallyFriendTemplateViewPath();

        string GetNewFriendsCenterLoadingBarViewPath();

        string GetRallyInfoTooltipPath();

        string GetNewFriendsCenterTutorialConfigPath();

        string GetNewFriendsCenterTutorialMitzyConfigPath();

        string GetNewFriendsCenterViewPath();

        /// <summary>
        /// Returns a path string like the others despite lacking the Path suffix, as
        /// GetNfcFriendNotInCityPopup also does.
        /// </summary>
        string GetNewFriendsCenterFriendTemplateView();

        string GetNewFriendsCenterRequestsViewPath();

        string GetFriendInfoDialogPath();

        string GetNewFriendsCenterTutorialOverlayPath();

        string GetNewFriendsCenterJoinTooltipPath();

        string GetMitzyTooltipViewPath();

        string GetMitzyTooltipContentViewPath();

        string GetFriendsInvitationElementPath();

        string GetFriendsInvitationSeparatorPath();

        string GetFriendsInvitationHeaderPath();

        string GetMoreFriendsPath();

        string GetNoRequestsPath();

        string GetNewFriendsCenterDefaultBannerViewPath();

        string GetSocialButtonTemplateViewPath();

        string GetNfcFriendNotInCityPopup();

        string GetNewFriendsCenterJoinTutorialTooltipPath();

        string GetJoinToFriendTooltipPath();
    }
}
