/*
 * Header shown for the player's current team. The constructor finds nodes by id and forwards the
 * four header buttons as events. It also adds a remotely loaded logo node under the frame
 * placeholder. SetupHeader fills in the logo, the name and the member counts. The red dot and the
 * invite button are changed through named states, and the pending-requests tooltip is shown on
 * request. Two anchors are exposed for tooltips owned elsewhere: a placeholder node and the world
 * position of the invite button area. On dispose, the logo node is removed again.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.MainTeamHeader.Views
{
    public class TeamHeaderView : UiControl, ITeamHeaderView
    {
        /// <summary>
        /// Each event starts with an empty handler, so the click forwarders need no null check.
        /// </summary>
        public event Action InviteClicked = () => { };
        public event Action TeamRequestsCenterClicked = () => { };
        public event Action ContextMenuClicked = () => { };
        public event Action TeamInfoClicked = () => { };

        private readonly ControlNode _framePlaceholder;
        private readonly AbstractTextRendererNode _memberCount;
        private readonly AbstractTextRendererNode _memberCapacity;
        private readonly AbstractTextRendererNode _teamName;
        private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;
        private readonly ControlNode _requestAmountCountStates;
        private readonly ContainerNode _inviteButtonPlaceholder;
        private readonly AbstractButtonNode _inviteButton;
        private readonly TooltipComponent _requestsTooltipComponent;

        public TeamHeaderView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            _framePlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("placeholder_frame");
            _memberCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("members_amount_txt");
            _memberCapacity = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_amount_txt");
            _teamName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name");
            ContextMenuTooltipPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("chat_menu_tooltip_ph");
            _requestAmountCountStates = _rootNode.FindByIdAndVerify<ControlNode>("request_amount_cont");
            _inviteButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("help_btn");

            // The logo node is created here rather than found by id, so the view owns it.
            // OnDispose detaches it from the frame placeholder.
            _logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader);
            _framePlaceholder.AddChild(_logoView);
            
            _inviteButton.Clicked += () => InviteClicked();
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("dots_btn").Clicked += () => ContextMenuClicked();
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("messages_btn").Clicked += () => TeamRequestsCenterClicked();
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("team_info_btn").Clicked += () => TeamInfoClicked();

            _inviteButtonPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rule5_tooltip_ph");
            var requestsTooltip = _rootNode.FindByIdAndVerify<ControlNode>("pending_tooltip");
            // One "pending_tooltip" node acts both as the tooltip container and as its state
            // holder.
            _requestsTooltipComponent = new TooltipComponent(inputManager,
                requestsTooltip,
                requestsTooltip);
        }

        public ControlNode ContextMenuTooltipPlaceholder { get; }

        /// <summary>
        /// This position is read from the world transform on each access, so it reflects the
        /// current layout rather than the layout at construction.
        /// </summary>
        public Monosyne.Vector2D InviteButtonTooltipPosition
        {
            get { return _inviteButtonPlaceholder.TransformModel.WorldTransform.Position; }
        }

        /// <summary>
        /// Assigning Path points the remote node at the logo id. Capacity and count go to separate
        /// text nodes: for 12 members out of 30, the texts become "30" and "12".
        /// </summary>
        public void SetupHeader(TeamModel teamInfo, string logoId)
        {
            _logoView.Path = logoId;
            _teamName.SetText(teamInfo.Name);
            _memberCapacity.SetText(teamInfo.MembersCapacity.ToString());
            _memberCount.SetText(teamInfo.MembersCount.ToString());
        }

        public void ShowNotificationRedDot()
        {
            _requestAmountCountStates.ToState("visible_amount");
        }

        public void HideNotificationRedDot()
        {
            _requestAmountCountStates.ToState("empty");
        }
        
        /// <summary>
        /// The invite button is switched between its "up" state here and its "up2" state in
        /// DisableInviteButton.
        /// </summary>
        public void EnableInviteButton()
        {
            _inviteButton.ToState("up");
        }

        public void DisableInviteButton()
        {
            _inviteButton.ToState("up2");
        }

        /// <summary>
        /// Shows the tooltip through the shared tooltip component built in the constructor.
        /// </summary>
        public void ShowActiveRequestsTooltip()
        {
            _requestsTooltipComponent.Show();
        }

        /// <summary>
        /// Base disposal runs first. After that, the logo node added in the constructor is detached
        /// from the frame placeholder.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (_logoView != null)
            {
                _framePlaceholder.RemoveChild(_logoView);
            }
        }
    }
}
