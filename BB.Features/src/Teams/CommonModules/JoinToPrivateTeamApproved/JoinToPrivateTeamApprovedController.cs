/*
 * Shows the popup announcing that a private team request was approved, filled with the team name
 * and avatar. It reports go-to-team clicks to analytics and completes with Unit when the popup
 * closes normally. The popup is created in OnInitialize, wired in OnStart, unwired in OnStop and
 * disposed in OnDispose, so these steps depend on the controller lifecycle order. Showing can be
 * cancelled either by stopping the controller or by the shared close-popup token source.
 */
using System.Threading;
using BB.Assets;
using BB.Assets.Download;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.TeamManagement;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved
{
	internal class JoinToPrivateTeamApprovedController : ControllerWithResultBase
	{
		/// <summary>
		/// Input for the controller, built by the show command from the team name and avatar id.
		/// </summary>
		public sealed class Parameters
		{
			public readonly string TeamName;
			public readonly string TeamAvatarId;

			public Parameters(string teamName, string teamAvatarId)
			{
				TeamName = teamName;
				TeamAvatarId = teamAvatarId;
			}
		}

		private readonly ITeamsViewFactory _teamsViewFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly ITeamsAnalytics _teamsAnalytics;
		private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
		private readonly Parameters _parameters;
		/// <summary>
		/// Created in OnInitialize; used by every later lifecycle step.
		/// </summary>
		private IJoinToPrivateTeamApprovedPopup _popup;

		public JoinToPrivateTeamApprovedController(Parameters parameters,
		                                           ITeamsViewFactory teamsViewFactory,
		                                           IShowPopupCommand showPopupCommand,
		                                           ITeamsAnalytics teamsAnalytics,
		                                           ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider)
		{
			_parameters = parameters;
			_teamsViewFactory = teamsViewFactory;
			_showPopupCommand = showPopupCommand;
			_teamsAnalytics = teamsAnalytics;
			_navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
		}

		protected override void OnInitialize()
		{
			_popup = _teamsViewFactory.CreateJoinToPrivateTeamApprovedPopup();
		}

		protected override async void OnStart()
		{
			_popup.SetTeamName(_parameters.TeamName);
			_popup.SetTeamAvatar(_parameters.TeamAvatarId);
			_popup.GoToTeamClicked += OnGoToTeamClicked;

			// The linked source cancels when either StopToken or the shared close-popup token
			// fires, so a navigation-wide Cancel on the provider closes this popup too.
			using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, _navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token))
			{
				var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, linkedTokenSource.Token, new TeamsShowingBehavior());
				// A cancelled show or a dead controller ends with Cancel instead of a result.
				if (IsControllerDead || result.IsCancelled)
				{
					Cancel();
					return;
				}

				Complete(Unit.Nothing);
			}
		}

		protected override void OnStop()
		{
			_popup.GoToTeamClicked -= OnGoToTeamClicked;
		}

		protected override void OnDispose()
		{
			_popup.Dispose();
		}

		private void OnGoToTeamClicked()
		{
			_teamsAnalytics.SendGoToFamilyButtonClicked();
		}
	}
}
