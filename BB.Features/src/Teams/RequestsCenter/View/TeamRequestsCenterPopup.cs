/*
 * Runs the team requests center popup: a close button, a requests tab and an invitations tab, a
 * table container and a loading container. Tab clicks are only passed on as events; the caller
 * then decides which Select method to call. SetAdminLayout and SetMemberLayout switch the tab bar
 * between its admin and member layouts. Both Select methods hide the no-invitations notification
 * and the invitation details, so the caller must show them again if it needs them.
 */
using System;
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.RequestsCenter.View
{
	internal class TeamRequestsCenterPopup : Popup<TeamNavigationModel>, ITeamRequestsCenterPopup
	{
		/// <summary>
		/// The tab events start with empty handlers, so clicks are safe to raise when nobody has
		/// subscribed.
		/// </summary>
		public event Action RequestsTabClicked = () => { };
		public event Action InvitationsTabClicked = () => { };

		private readonly AbstractButtonNode _invitationsTab;
		private readonly AbstractButtonNode _requestsTab;

		private readonly ControlNode _tabsStates;
		private readonly ControlNode _noInvitation;
		private readonly ControlNode _invitationsDetails;

		private readonly ContainerNode _tableContainer;

		public TeamRequestsCenterPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) :
			base(rootNode, contentManager)
		{
			// Closing is left to the base popup's handling of the close button.
			HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));

			_tabsStates = _rootNode.FindByIdAndVerify<ControlNode>("tabs_states");
			_requestsTab = _rootNode.FindByIdAndVerify<AbstractButtonNode>("requests_tab");
			_requestsTab.Clicked += () => RequestsTabClicked();
			_invitationsTab = _rootNode.FindByIdAndVerify<AbstractButtonNode>("invintations_tab");
			_invitationsTab.Clicked += () => InvitationsTabClicked();


			_noInvitation = _rootNode.FindByIdAndVerify<ControlNode>("no_invitations_notification");
			_invitationsDetails = _rootNode.FindByIdAndVerify<ControlNode>("invitations_details");

			_tableContainer = _rootNode.FindByIdAndVerify<ContainerNode>("table_container");
			// Container exposed so the caller can place a loading indicator while requests load.
			LoadingContainer = _rootNode.FindByIdAndVerify<ContainerNode>("requests_loading");

		}

		public ContainerNode LoadingContainer { get; }

		public void SetAdminLayout()
		{
			// Both layout methods only switch the tabs_states control; the tab selection is
			// unchanged.
			_tabsStates.ToState("team_admin");
		}

		public void SetMemberLayout()
		{
			_tabsStates.ToState("team_member");
		}

		public void SelectRequestsTab()
		{
			// The selected tab goes to "active" and the other to "up". Both detail controls are
			// set to "none" on either tab.
			_requestsTab.ToState("active");
			_invitationsTab.ToState("up");
			_noInvitation.ToState("none");
			_invitationsDetails.ToState("none");
		}

		public void SelectInvitationsTab()
		{
			_requestsTab.ToState("up");
			_invitationsTab.ToState("active");
			_noInvitation.ToState("none");
			_invitationsDetails.ToState("none");
		}

		public void ClearTableData()
		{
			// Every child of the table container is removed and disposed along with its
			// descendants, including rows built for earlier data.
			_tableContainer.RemoveAllChildren(ComponentRemoveMode.DisposeDescendants);
		}
	}
}
