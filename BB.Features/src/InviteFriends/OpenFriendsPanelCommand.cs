/*
 * Picks one friends panel and opens it under a parent controller, based on feature flags read from
 * the social network settings. When the new friends center is enabled, the requested tab chooses
 * between an add-friends controller and a rally controller. Otherwise, when relations are active,
 * the tabbed invite controller opens directly. On the remaining path, gift-request support and the
 * read-friends permission are checked first, and a featured trigger runs instead of the panel when
 * either is missing. Every panel is created through the controller-creation command, with the
 * caller's optional view context passed through.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.Nfc.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.SocialNetwork;
using BB.SocialNetwork;
using BB.Utils;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Features.InviteFriends
{
    public class OpenFriendsPanelCommand : IOpenFriendsPanelCommand
    {
        private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

        public OpenFriendsPanelCommand(ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
                                       IFeaturedTriggeringSystem featuredTriggeringSystem,
                                       IGiftCenterSettings giftCenterSettings,
                                       ICreateControllerCommand createControllerCommand,
                                       IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _giftCenterSettings = giftCenterSettings;
            _createControllerCommand = createControllerCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        /// <summary>
        /// The flags are tested in order, so the new friends center wins over relations when both
        /// are on. The task completes once the chosen controller creation or trigger has finished.
        /// </summary>
        public async Task OpenFriendsPanelAsync(ControllerBase parent, 
                                                TriggeringParams triggeringParams,
                                                InvitePopupTab invitePopupTab, 
                                                string source,
                                                IViewContext viewContext = null)
        {
            if (_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled)
            {
                // Search and invite tabs share the same add-friends controller. Any tab other than
                // these and rally opens nothing under the new friends center.
                if (invitePopupTab.In(InvitePopupTab.SearchFriendsTab, InvitePopupTab.InviteFriendsTab))
                    await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterAddFriendsController, NewFriendsCenterAddFriendsController.Parameters, Unit>(parent, new NewFriendsCenterAddFriendsController.Parameters(true), viewContext: viewContext);
                else if(invitePopupTab == InvitePopupTab.RallyFriendsTab)
                    await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterRallyController, NewFriendsCenterRallyController.Parameters, InviteFriendsPopupResult>(parent, new NewFriendsCenterRallyController.Parameters(true), viewContext: viewContext);

            }
            else if(_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                var inviteFriendsTabsParameters = new InviteFriendsTabsController.Parameters(source, invitePopupTab);
                await _createControllerCommand.CreateAndAddControllerAsync<InviteFriendsTabsController, InviteFriendsTabsController.Parameters, Unit>(parent, inviteFriendsTabsParameters, viewContext: viewContext);
            }
            else
            {
                // Without gift-request support, the fixed Facebook-login invite trigger runs in
                // place of the caller's triggeringParams, and the permission check is skipped.
                if (!_giftCenterSettings.SupportsRequestGifts)
                {
                    await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.InviteFriendsFacebookLogin, parent);
                    return;
                }

                var hasPermission = await _checkSocialNetworkPermissionCommand.CheckAsync(SocialNetworkPermission.ReadFriends);

                // The permission check is awaited, so the parent may have stopped in the meantime.
                // Returning here keeps anything from being triggered or attached to a stopped
                // parent.
                if (parent.StopToken.IsCancellationRequested)
                    return;



                if (!hasPermission)
                {
                    // A missing read-friends permission hands control to whatever the caller's
                    // triggeringParams select, instead of opening the panel.
                    await _featuredTriggeringSystem.TriggerAsync(triggeringParams, parent);
                    return;
                }

                // These are the same parameters as in the relations branch, so both paths open an
                // identical tabbed controller once the checks pass.
                var inviteFriendsTabsParameters = new InviteFriendsTabsController.Parameters(source, invitePopupTab);
                await _createControllerCommand.CreateAndAddControllerAsync<InviteFriendsTabsController, InviteFriendsTabsController.Parameters, Unit>(parent, inviteFriendsTabsParameters, viewContext: viewContext);
            }
        }
    }
}
