/*
 * Popup for an approved private team request: it shows the team name and loads the team logo from
 * a remote resource into a placeholder frame. The go-to-team button both raises GoToTeamClicked
 * and acts as the popup's close button, and the back button is ignored.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Teams.TeamManagement;
using BB.MonosyneExt;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved
{
	internal class JoinToPrivateTeamApprovedPopup : Popup<Unit>, IJoinToPrivateTeamApprovedPopup
	{
		public event Action GoToTeamClicked = () => { };

		[NotNull]
		private readonly AbstractTextRendererNode _teamName;
		[NotNull]
		private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;
		[NotNull]
		private readonly ContainerNode _logoPlaceholder;
		private readonly ITeamManagementPathResolver _teamsPathResolver;

		public JoinToPrivateTeamApprovedPopup([NotNull] ContainerNode rootNode,
		                                      [NotNull] IHierarchicContentManager contentManager,
		                                      [NotNull] IRemoteResourceLoader remoteResourceLoader,
		                                      ITeamManagementPathResolver teamsPathResolver)
			: base(rootNode, contentManager)
		{
			// The button is looked up and verified by id in the popup hierarchy.
			var goToTeamBtn = _rootNode.FindByIdAndVerify<AbstractButtonNode>("go_team_btn");
			goToTeamBtn.Clicked += () => GoToTeamClicked.Invoke();

			// Registered as the close button as well, so one click both notifies listeners and
			// closes the popup.
			HandleCloseButton(goToTeamBtn);
			IgnoreBackButton();

			_teamName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name");
			_logoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");
			// The remote logo node lives inside the placeholder; its image depends on the Path set
			// by SetTeamAvatar.
			_logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
			_logoPlaceholder.AddChild(_logoView);
			_teamsPathResolver = teamsPathResolver;
		}

		public void SetTeamName(string name)
		{
			_teamName.SetText(name);
		}

		public void SetTeamAvatar(string logoPath)
		{
			// Receives a logo id and turns it into a full path through the team management path
			// resolver.
			_logoView.Path = _teamsPathResolver.GetTeamLogoPath(logoPath);
		}

		protected override void OnDispose()
		{
			// Detaches the logo node from the placeholder before the base popup disposes itself.
			_logoPlaceholder.RemoveChild(_logoView);
			base.OnDispose();
		}
	}
}
