/*
 * Popup view for players without a team, built on a navigation popup whose result is a
 * TeamNavigationModel. The constructor finds the buttons and nodes by id and turns button clicks
 * into plain events, which the controller handles. The controller drives the rest by name-based
 * states: the kicked-from-team text, the invitations red dot and the new-requests tooltip. The
 * creation cost is shown through a separate cost component. Both the close button and the back
 * button raise Closed before the base popup's own close handling runs.
 */
using System;
using BB.Assets;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Join
{
    internal class JoinTeamPopup : Popup<TeamNavigationModel>, IJoinTeamPopup
    {
        /// <summary>
        /// Each event starts with an empty handler, so the view can raise it with no null check
        /// even when nothing is subscribed.
        /// </summary>
        public event Action CreateClicked = () => { };
        public event Action FindClicked = () => { };
        public event Action InviteClicked = () => { };
        public event Action TeamRequestsCenterClicked = () => { };
        public event Action Closed = () => { };

        private readonly IControlComponentHolder _viewStates;
        private readonly AbstractTextRendererNode _teamName;
        private readonly ControlNode _requestAmountCountStates;
        private readonly TooltipComponent _newRequestsTooltip;
        private readonly TeamCostComponent _teamCostComponent;

        public JoinTeamPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("messages_btn").Clicked += () => InviteClicked();
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("create_btn").Clicked += () => CreateClicked();
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("find_btn").Clicked += () => FindClicked();
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("messages_btn").Clicked += () => TeamRequestsCenterClicked();

            // The "content_txt" node is used only as a state holder: SetKickedView switches it to
            // "leave_team".
            _viewStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("content_txt");
            _teamName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name");
            _requestAmountCountStates = _rootNode.FindByIdAndVerify<ControlNode>("request_amount_cont");
            // The cost component reads its own nodes from the same root, and Setup fills it in
            // later.
            _teamCostComponent = new TeamCostComponent(rootNode);
            
            // The same "invitations_tooltip" node is passed both as the tooltip container and as
            // its state holder.
            var invTooltip = _rootNode.FindByIdAndVerify<ContainerNode>("invitations_tooltip");
            _newRequestsTooltip = new TooltipComponent(inputManager,
                invTooltip,
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("invitations_tooltip"));

            var closeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            closeButton.Clicked += () => Closed();
            
            // Besides raising Closed for the controller, the button is handed to the base popup's
            // close handling, together with TeamNavigationModel.Close.
            HandleCloseButton(closeButton, TeamNavigationModel.Close);
        }
        
        /// <summary>
        /// Switches the content to its "leave_team" state and writes the name of the team the
        /// player was removed from.
        /// </summary>
        public void SetKickedView(string teamName)
        {
            _viewStates.ToState("leave_team");
            _teamName.SetText(teamName);
        }

        public void Setup(TeamCostModel model)
        {
            _teamCostComponent.SetupCost(model);
        }

        public void ShowNotificationTooltip()
        {
            _newRequestsTooltip.Show();
        }

        /// <summary>
        /// The red dot is shown and hidden by switching one node between its "visible_amount" and
        /// "empty" states.
        /// </summary>
        public void ShowNotificationRedDot()
        {
            _requestAmountCountStates.ToState("visible_amount");
        }

        public void HideNotificationRedDot()
        {
            _requestAmountCountStates.ToState("empty");
        }

        /// <summary>
        /// Raising Closed first means a back press is reported the same way as a press on the close
        /// button, and then the base handling decides the cancel result.
        /// </summary>
        protected override Controllers.CancelResult OnBackButton()
        {
            Closed();
            
            return base.OnBackButton();
        }
    }
}
