/*
 * Runs one team-member tooltip as a controller that finishes with no value. OnInitialize creates
 * the view. OnStart subscribes to the view's events, loads the member from the team service under
 * an overlay, picks a content layout from the member's relation to the current user and the role
 * on the passed team model, and shows the tooltip next to the placeholder node. The button
 * handlers send analytics, call the friends or team services and disable buttons. Hiding, opening
 * the avatar, or removing the member successfully ends the controller through Complete. OnStop
 * unsubscribes the same five events, and OnDispose disposes the view.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine.Scripting;
using BB.Features.Teams.CommonModules.MemberTooltip.Views;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.Common;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Communication;
using BB.Features.Utils;
using BB.Commands;
using BB.Controllers;
using BB.Features.Inventory;
using BB.Features.Teams.Common.Analytics;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using BB.UI;
using UnityEngine.Scripting;

namespace BB.Features.Teams.CommonModules.MemberTooltip
{  
    /// <summary>
    /// Preserve keeps Unity's code stripping from removing this type, which is only reached through
    /// reflection-style construction.
    /// </summary>
    [Preserve]
    internal class TeamMemberTooltipController : ControllerWithResultBase
    {
        private readonly ITeamsViewFactory _teamsViewFactory;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly Parameters _parameters;
        private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly GameSession _gameSession;

        /// <summary>
        /// Created in OnInitialize. The later lifecycle methods and handlers use it without a null
        /// check, so they depend on OnInitialize having run first.
        /// </summary>
        [CanBeNull]
        private ITeamsMemberTooltip _teamsMemberTooltip;
        /// <summary>
        /// Set only after the member fetch in UpdateTeamsMemberTooltipAsync succeeds. The avatar
        /// and remove handlers read it, so they assume that fetch has finished.
        /// </summary>
        private TeamMemberModel _teamMemberModel;


        public TeamMemberTooltipController([NotNull] Parameters parameters,
            [NotNull] ITeamsViewFactory teamsViewFactory,
            [NotNull] ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            [NotNull] ITeamsCommunicationService teamsCommunicationService,
            [NotNull] IOpenFriendInventoryCommand openFriendInventoryCommand,
            [NotNull] IOverlayFactory overlayFactory,
            [NotNull] IShowPopupCommand showPopupCommand,
            [NotNull] ITeamsAnalytics teamsAnalytics,
            [NotNull] GameSession gameSession
        )
        {
            _parameters = parameters;
            _teamsViewFactory = teamsViewFactory;
            _friendsCommunicationService = friendsCommunicationService;
            _teamsCommunicationService = teamsCommunicationService;
            _openFriendInventoryCommand = openFriendInventoryCommand;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _teamsAnalytics = teamsAnalytics;
            _gameSession = gameSession;
        }


        protected override void OnInitialize()
        {
            _teamsMemberTooltip = _teamsViewFactory.CreateTeamsMemberTooltip();
        }

        /// <summary>
        /// The view's events are subscribed before the member is loaded. This way a Hiding raised
        /// at any later point reaches OnTooltipHiding.
        /// </summary>
        protected override async void OnStart()
        {
            _teamsMemberTooltip.AddFriendClicked += OnAddFriendClicked;
            _teamsMemberTooltip.AcceptButtonClicked += OnAcceptButtonClicked;
            _teamsMemberTooltip.AvatarButtonClicked += OnAvatarButtonClicked;
            _teamsMemberTooltip.RemoveMemberClicked += OnRemoveMemberClicked;
            _teamsMemberTooltip.Hiding += OnTooltipHiding;

            // The overlay type comes from Parameters (a spinner or an invisible overlay). It
            // covers only the load, and the using block removes it once the fetch returns,
            // whatever the outcome.
            using (_overlayFactory.Show(ViewContext, _parameters.OverlaySettings))
            {
                var result = await UpdateTeamsMemberTooltipAsync();
                // If the controller was stopped or the fetch was cancelled, the tooltip is never
                // shown, so the controller completes at once instead of waiting for a hide.
                if (IsControllerDead || result.IsCancelled)
                {
                    OnTooltipHiding();
                }
            }
        }

        protected override void OnStop()
        {
            _teamsMemberTooltip.AddFriendClicked -= OnAddFriendClicked;
            _teamsMemberTooltip.AcceptButtonClicked -= OnAcceptButtonClicked;
            _teamsMemberTooltip.AvatarButtonClicked -= OnAvatarButtonClicked;
            _teamsMemberTooltip.RemoveMemberClicked -= OnRemoveMemberClicked;
            _teamsMemberTooltip.Hiding -= OnTooltipHiding;
        }

        protected override void OnDispose()
        {
            _teamsMemberTooltip.Dispose();
        }


        /// <summary>
        /// Chooses one content layout. The current user comes first. Otherwise the admin or regular
        /// variant is picked from the role on the passed team model, and within each the order is
        /// friend, then request sent, then request pending, then none. For example, an admin
        /// viewing a non-friend with a Pending invitation gets SetAdminAcceptFriendshipContent.
        /// </summary>
        private void SetupMemberTooltipContent(TeamMemberModel memberModel)
        {
            _teamsMemberTooltip.SetData(memberModel);
            _teamsMemberTooltip.SetJoinedDateTime(memberModel.JoinedTsMs);
            // A member with no flag gets the "default" flag id, so the placeholder always receives
            // a flag node.
            _teamsMemberTooltip.SetFlag(memberModel.HasFlag ? memberModel.Flag : "default");
            _teamsMemberTooltip.SetName(memberModel.UserName);

            // Current User
            if (_gameSession.UserProfile.UserId == memberModel.UserId)
            {
                _teamsMemberTooltip.SetCurrentUserContent();
            }
            // Admin
            else if (_parameters.TeamModel.Role == TeamRole.Admin)
            {
                // Friends
                if (memberModel.Relations.IsFriend)
                {
                    _teamsMemberTooltip.SetAdminFriendsContent();
                }
                // Sent
                else if (memberModel.Invitation == SocialNetwork.Friends.Models.FriendsCenterInvitationStatus.Sent)
                {
                    // A request that was already sent uses the same add-friend layout, but the add
                    // button is switched to its disabled state.
                    _teamsMemberTooltip.SetAdminAddFriendContent();
                    _teamsMemberTooltip.SetRequestSentButtonState();
                }
                // Accept
                else if (memberModel.Invitation == SocialNetwork.Friends.Models.FriendsCenterInvitationStatus.Pending)
                {
                    _teamsMemberTooltip.SetAdminAcceptFriendshipContent();
                }
                // Add
                else
                {
                    _teamsMemberTooltip.SetAdminAddFriendContent();
                }
            }
            else
            {
                // Friends
                if (memberModel.Relations.IsFriend)
                {
                    _teamsMemberTooltip.SetFriendsContent();
                }
                // Sent
                else if (memberModel.Invitation == SocialNetwork.Friends.Models.FriendsCenterInvitationStatus.Sent)
                {
                    _teamsMemberTooltip.SetAddFriendContent();
                    _teamsMemberTooltip.SetRequestSentButtonState();
                }
                // Accept
                else if (memberModel.Invitation == SocialNetwork.Friends.Models.FriendsCenterInvitationStatus.Pending)
                {
                    _teamsMemberTooltip.SetAcceptFriendshipContent();
                }
                // add
                else
                {
                    _teamsMemberTooltip.SetAddFriendContent();
                }
            }

            // The badge follows the member's own IsAdmin flag and does not depend on the viewer's
            // role chosen above.
            if (memberModel.IsAdmin)
            {
                _teamsMemberTooltip.SetAdminIndication();
            }
            else
            {
                _teamsMemberTooltip.SetRegularMemberIndication();
            }
        }

        /// <summary>
        /// A spinner overlay covers the whole request. The analytics event differs by the viewer's
        /// role, and the invitation goes to the tooltip's user with the source "Clans".
        /// </summary>
        private async void OnAddFriendClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                if (_parameters.TeamModel.Role == TeamRole.Admin)
                {
                    _teamsAnalytics.SendTeamInfoAdminMemberAddFriendClicked();
                }
                else
                {
                    _teamsAnalytics.SendMemberProfileAddFriendButtonClicked();
                }

                var result = await _friendsCommunicationService.CreateInvitationAsync(
                    receiverId: _parameters.UserId,
                    source: "Clans",
                    ViewContext,
                    StopToken
                );

                // When the controller is stopped or the call is cancelled, the view is left
                // untouched. The using block still removes the spinner.
                if (IsControllerDead || result.IsCancelled)
                {
                    return;
                }

                _teamsMemberTooltip.SetRequestSentButtonState();
            }
        }

        private async void OnAcceptButtonClicked()
        {
            // The accept button is switched to its disabled state before the request starts, with
            // no overlay. This gives immediate feedback while the call runs.
            _teamsMemberTooltip.SetInviteAcceptedButtonState();

            var result = await _friendsCommunicationService.AcceptInvitationAsync(
                receiverId: _parameters.UserId,
                source: "Clans",
                viewContext: ViewContext,
                stoppingToken: StopToken
            );

            // Any result that did not complete, whether cancelled or failed, returns early. The
            // controller must also still be alive before the view is touched.
            if (!IsControllerAlive || !result.IsCompleted)
            {
                return;
            }

            // The regular friends layout is set first. For an admin viewer the next call replaces
            // it with the admin friends layout, because each content setter switches the same
            // state node.
            _teamsMemberTooltip.SetFriendsContent();

            if (_parameters.TeamModel.Role == TeamRole.Admin)
            {
                _teamsMemberTooltip.SetAdminFriendsContent();
            }
        }

        /// <summary>
        /// Tooltip events are blocked while the friend inventory is open, and the inventory gets
        /// its own child view context that is disposed afterwards. After the command's task
        /// finishes, the tooltip completes through OnTooltipHiding.
        /// </summary>
        private async void OnAvatarButtonClicked()
        {
            using (_teamsMemberTooltip.BlockEvents())
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    await _openFriendInventoryCommand.ExecuteAsync(
                        inventoryOpener: this,
                        inventoryTab: InventoryTab.UserInfo,
                        user: new Features.User.Models.UserModel(
                            name: _teamMemberModel.UserName,
                            id: _teamMemberModel.UserId,
                            avatar: _teamMemberModel.Avatar,
                            frameId: _teamMemberModel.FrameId,
                            isFriend: _teamMemberModel.Relations.IsFriend
                        ),
                        viewContext: childContext
                    );
                }
            }

            OnTooltipHiding();
        }

        /// <summary>
        /// Removal goes through three steps: create the confirmation popup under a spinner, show it
        /// in a child context, and on confirmation call RemoveMemberAsync under a second spinner.
        /// Only a completed removal completes the controller, so a failed removal leaves the
        /// tooltip open.
        /// </summary>
        private async void OnRemoveMemberClicked()
        {
            _teamsAnalytics.SendTeamInfoAdminMemberRemoveClicked();
            using (var childContext = ViewContext.CreateChild())
            {
                using (_teamsMemberTooltip.BlockEvents())
                {
                    ITeamRemoveMemberPopup popupView;
                    using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                    {
                        var getResult = await _teamsViewFactory.CreateRemoveMemberPopupAsync(_teamMemberModel.UserName, StopToken);
                        // A cancelled popup creation returns before any cancel or confirm
                        // analytics are sent. The using blocks still release the spinner, the
                        // event block and the child context.
                        if (getResult.IsCancelled)
                        {
                            return;
                        }

                        popupView = getResult.Result;
                    }

                    // The popup view is disposed when this block ends, whether the user confirms
                    // or cancels.
                    using (popupView)
                    {
                        var result = await _showPopupCommand.ShowPopupAsync(popupView, childContext, StopToken);
                        // Any result that is not completed counts as the user cancelling, both for
                        // analytics and for the early return.
                        if (!result.IsCompleted)
                        {
                            _teamsAnalytics.SendTeamInfoAdminMemberRemoveCancelClicked();
                            return;
                        }

                        _teamsAnalytics.SendTeamInfoAdminMemberRemoveConfirmClicked();

                        using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                        {
                            var removeResult = await _teamsCommunicationService.RemoveMemberAsync(_teamMemberModel.UserId, childContext, StopToken);
                            if (removeResult.IsCompleted)
                            {
                                Complete(Unit.Nothing);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The single exit point shared by the view's Hiding event, the load-failure path in
        /// OnStart and the avatar flow.
        /// </summary>
        private void OnTooltipHiding()
        {
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Fetches the member for the team id and user id from Parameters. It returns Cancelled
        /// when the controller died or the call was cancelled, which lets OnStart complete without
        /// showing anything.
        /// </summary>
        private async Task<IOperationResult> UpdateTeamsMemberTooltipAsync()
        {
            using (var childContext = ViewContext.CreateChild())
            {
                var result = await _teamsCommunicationService.GetTeamMemberAsync(_parameters.TeamModel.Id, _parameters.UserId, childContext, StopToken);
                if (IsControllerDead || result.IsCancelled)
                {
                    return OperationResult.Cancelled;
                }

                _teamMemberModel = result.Result;

                // A user who is not a team member gets the deleted-player layout with only a
                // shortened name. None of the relation-based layout or member data is applied to
                // them.
                if (result.Result.IsTeamMember)
                {
                    SetupMemberTooltipContent(_teamMemberModel);
                    _teamsMemberTooltip.SetContentDirection(_parameters.TemplatePosition);
                }
                else
                {
                    _teamsMemberTooltip.SetContentDirection(_parameters.TemplatePosition);
                    _teamsMemberTooltip.SetUserNotInTeamContent();
                    _teamsMemberTooltip.SetDeletedUserName(result.Result.UserName);
                }

                // Both branches end here, so the tooltip is shown once, at the placeholder's
                // position converted to Canvas coordinates.
                _teamsMemberTooltip.ShowInRelativePosition(Canvas, _parameters.TooltipPlaceholder.CalculateRelativePosition(Canvas));
            }

            return OperationResult.Completed;
        }


        /// <summary>
        /// Immutable inputs for one tooltip. TeamModel supplies the team id and the role used to
        /// pick admin variants. UserId is the member being shown and the target of friend requests.
        /// TemplatePosition sets the arrow side.
        /// </summary>
        public sealed class Parameters
        {
            public readonly TeamModel TeamModel;
            public readonly ContainerNode TooltipPlaceholder;
            public readonly TeamMemberTooltipTemplatePosition TemplatePosition;
            public readonly string UserId;
            public readonly bool IsUseSpinner;

            public Parameters(TeamModel teamModel, ContainerNode tooltipPlaceholder, TeamMemberTooltipTemplatePosition templatePosition, string userId, bool isUseSpinner = true)
            {
                TeamModel = teamModel;
                TooltipPlaceholder = tooltipPlaceholder;
                TemplatePosition = templatePosition;
                UserId = userId;
                IsUseSpinner = isUseSpinner;
            }
            
            /// <summary>
            /// This setting applies only to the initial load in OnStart; the button handlers always
            /// use the spinner overlay. With the default isUseSpinner of true, the load shows a
            /// spinner.
            /// </summary>
            public OverlaySettings OverlaySettings => IsUseSpinner
                ? OverlaySettings.SpinnerOverlay
                : OverlaySettings.InvisibleOverlay;
        }
    }
}
