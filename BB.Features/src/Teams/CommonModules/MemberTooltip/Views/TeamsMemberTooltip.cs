/*
 * A tooltip view bound to a content asset. The constructor loads a date-format config, looks up
 * named nodes, places an avatar view in its placeholder and forwards four button clicks as events.
 * The controller calls its setters, which switch named states on the content, arrow and
 * member-status nodes and fill in the avatar, flag, texts and join date. Showing waits for a
 * "bounce_in" state before base show. Hiding starts "bounce_out", runs base hide and raises
 * Hiding, which the controller treats as the end of the tooltip.
 */
using BB.Features.Teams.CommonModules.MemberTooltip.Converters;
using BB.Assets;
using BB.MonosyneExt;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using ContentSystem.Scenes.Sockets;
using System;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using UnityEngine.Scripting;

namespace BB.Features.Teams.CommonModules.MemberTooltip.Views
{
    /// <summary>
    /// The attribute ties this view to the "memberTooltip" socket and to the tooltip asset path and
    /// package named in BB.Assets.
    /// </summary>
    [ContentSocket.V3(
        Id = "memberTooltip",
        PropertyName = "TeamsMemberTooltip",
        ContentAssetPath = BB.Assets.MiscPopups.TeamTooltip.Path,
        PackageName = BB.Assets.MiscPopups.TeamTooltip.Package
    )]
    [Preserve]
    public class TeamsMemberTooltip : OneWayTooltip, ITeamsMemberTooltip
    {
        private readonly Config _config;
        /// <summary>
        /// Passed as the length limit to SetShortenedTextWithEllipsis, and used only for the
        /// deleted-user name.
        /// </summary>
        private const int NameLength = 15;

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public event Action AddFriendClicked = delegate { };
        public event Action AcceptButtonClicked = delegate { };
        public event Action AvatarButtonClicked = delegate { };
        public event Action RemoveMemberClicked = delegate { };
        public event Action Hiding = delegate { };

        private readonly IControlComponentHolder _tooltipStates;
        private readonly ControlNode _contentStates;
        private readonly IControlComponentHolder _arrowPosition;
        private readonly IControlComponentHolder _memberStatus;
        private readonly ContainerNode _avatarPlaceholder;
        private readonly ContainerNode _flagPlaceholder;
        private readonly BoundsLayoutElementNode _tooltipOffset;
        private readonly AbstractTextRendererNode _joinedDate;
        private readonly AbstractTextRendererNode _userName;
        private readonly AbstractTextRendererNode _deletedUserName;
        
        private readonly IUserAvatarView _userAvatarView;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IFlagViewFactory _flagViewFactory;

        private readonly AbstractButtonNode _addFriendButton;
        private readonly AbstractButtonNode _acceptFriendButton;
        private ContainerNode _flagView;
        private readonly ControlNode _onlineIconControl;
        private readonly ControlNode _levelIconControl;
        private readonly ControlNode _onlineControl;
        private readonly AbstractTextRendererNode _numLevelControl;

        public TeamsMemberTooltip(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] InputManager inputManager,
            [NotNull] IUserAvatarViewFactory avatarViewFactory,
            [NotNull] IUserAvatarViewModelFactory avatarViewModelFactory,
            [NotNull] IFlagViewFactory flagViewFactory
        ) : base(rootNode, contentManager, inputManager)
        {
            // The loaded config supplies the format string and month names for the join date. The
            // converter indexes months by month minus one, so the config needs twelve entries.
            _config = LoadConfig<Config>("teams_member_tooltip_date_format");

            // These ids are node names in the tooltip asset. Renaming a node in the asset needs
            // the same change here.
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tm_info_tooltip_show_states");
            _contentStates = rootNode.FindByIdAndVerify<ControlNode>("tm_info_tooltip_states");
            _arrowPosition = rootNode.FindByIdAndVerify<IControlComponentHolder>("arrow_position");
            _memberStatus = rootNode.FindByIdAndVerify<IControlComponentHolder>("member_status");
            _avatarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            _flagPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("flag_ph");
            _tooltipOffset = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("boundsLE_panel");
            _joinedDate = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("join_date");
            _userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("name");
            _deletedUserName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("deleted_name");
            _onlineIconControl = rootNode.FindByIdAndVerify<ControlNode>("online_icon");
            _onlineControl = rootNode.FindByIdAndVerify<ControlNode>("online");
            _levelIconControl = rootNode.FindByIdAndVerify<ControlNode>("level_icon");
            _numLevelControl = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_level");


            _avatarViewModelFactory = avatarViewModelFactory;
            _flagViewFactory = flagViewFactory;

            // The avatar view is sized once from the placeholder's bounding rectangle at
            // construction time. OnDispose removes it from the placeholder again.
            _userAvatarView = avatarViewFactory.Create(_avatarPlaceholder.BoundingRect.Size());
            _avatarPlaceholder.AddChild(_userAvatarView);

            _addFriendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("add_friend_btn");
            _addFriendButton.Clicked += () => AddFriendClicked();

            _acceptFriendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("accept_btn");
            _acceptFriendButton.Clicked += () => AcceptButtonClicked();

            // The remove and avatar buttons are not kept in fields, because their clicks only need
            // forwarding and their states are never changed.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("remove_btn").Clicked += () => RemoveMemberClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("avatar_button").Clicked += () => AvatarButtonClicked();
        }

        /// <summary>
        /// The x, width and height come from the content-state node, and the y comes from the
        /// offset panel's transform. The cast truncates, so a PositionY of 120.7 gives 120.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return new Rectangle(_contentStates.BoundingRect.X, (int) _tooltipOffset.TransformModel.PositionY,
                _contentStates.BoundingRect.Width, _contentStates.BoundingRect.Height);
        }

        /// <summary>
        /// Awaits the "bounce_in" transition so that base OnShow runs only once the animation
        /// finishes.
        /// </summary>
        protected override async void OnShow()
        {
            await _tooltipStates.ToStateAsync("bounce_in");
            base.OnShow();
        }

        /// <summary>
        /// The "bounce_out" transition is started but not awaited. Hiding is raised last, after
        /// base hide, so the controller completes once the view has been hidden.
        /// </summary>
        protected override void OnHide()
        {
            _tooltipStates.ToState("bounce_out");
            base.OnHide();
            Hiding();
        }

        /// <summary>
        /// Any position other than these three leaves the arrow state unchanged.
        /// </summary>
        public void SetContentDirection(TeamMemberTooltipTemplatePosition position)
        {
            switch (position)
            {
                case TeamMemberTooltipTemplatePosition.Top:
                    _arrowPosition.ToState("top");
                    break;
                case TeamMemberTooltipTemplatePosition.Center:
                    _arrowPosition.ToState("center");
                    break;
                case TeamMemberTooltipTemplatePosition.Bottom:
                    _arrowPosition.ToState("bottom");
                    break;
            }
        }

        /// <summary>
        /// Each content setter switches the same content-state node to one named state, so only the
        /// most recent call's layout stays visible.
        /// </summary>
        public void SetUserNotInTeamContent()
        {
            _contentStates.ToState("deleted_player");
        }

        public void SetAdminFriendsContent()
        {
            _contentStates.ToState("leader_remove");
        }

        public void SetAdminAcceptFriendshipContent()
        {
            _contentStates.ToState("leader_accept");
        }

        public void SetAdminAddFriendContent()
        {
            _contentStates.ToState("leader_add_friend");
        }

        public void SetFriendsContent()
        {
            _contentStates.ToState("no_buttons");
        }

        public void SetAcceptFriendshipContent()
        {
            _contentStates.ToState("accept");
        }

        public void SetAddFriendContent()
        {
            _contentStates.ToState("add_friend");
        }

        public void SetCurrentUserContent()
        {
            _contentStates.ToState("no_description");
        }

        public void SetAdminIndication()
        {
            _memberStatus.ToState("admin");
        }

        public void SetRegularMemberIndication()
        {
            _memberStatus.ToState("member");
        }

        public void SetData(TeamMemberModel model)
        {
            // The online icon is always shown, and the online/offline state follows model.Online.
            _onlineIconControl.ToState("show");
            _onlineControl.ToState(model.Online ? "online" : "offline");

            // A level of zero or less hides the level icon, but the number text is still written,
            // for example "0".
            _levelIconControl.ToState(model.Level > 0 ? "show" : "hide");
            _numLevelControl.ChangeText(model.Level.ToString());

            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(model.Avatar, model.FrameId, model.UserId);
        }

        private string GetTeamsMemberTooltipDate(long timestampMs)
        {
            // The format object is rebuilt from the config on every call.
            var parameters = new TeamsMemberTooltipDateFormat(_config.dateFormat, _config.months);
            return timestampMs.GetTeamMemberTooltipDateTime(parameters);
        }

        public void SetJoinedDateTime(long timestampMs)
        {
            string joinDate = GetTeamsMemberTooltipDate(timestampMs);
            _joinedDate.SetText(joinDate);
        }

        public void SetFlag(string flag)
        {
            // A new flag node is created from the flag id and added to the placeholder. The field
            // keeps the last one created.
            _flagView = _flagViewFactory.Create(flag);
            _flagPlaceholder.AddChild(_flagView);
        }

        public void SetName(string name)
        {
            // The live name is fitted into the text bounds, while the deleted name is cut by
            // character count.
            _userName.SetTextInToBounds(name);
        }

        public void SetInviteAcceptedButtonState()
        {
            _acceptFriendButton.ToState("disabled");
        }

        public void SetDeletedUserName(string name)
        {
            _deletedUserName.SetShortenedTextWithEllipsis(name, NameLength);
        }

        public void SetRequestSentButtonState()
        {
            _addFriendButton.ToState("disabled");
        }

        /// <summary>
        /// The avatar view is detached from its placeholder before the base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            _avatarPlaceholder.RemoveChild(_userAvatarView);
            base.OnDispose();
        }

        /// <summary>
        /// dateFormat takes the month name as {0} and the year as {1}. months is indexed by month
        /// minus one.
        /// </summary>
        private sealed class Config
        {
            public string dateFormat;
            public string[] months;
        }
    }
}
