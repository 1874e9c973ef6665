/*
 * Drives the teams screens as a chain of popups: each step opens one popup through its command,
 * records the popup type on a back stack, and follows the navigation model the popup returns until
 * a close, a cancel or a result with no next model ends the chain. Approved and kicked team events
 * that arrive while popups are open are stored in a shared field, and the navigation cancellation
 * source is cancelled. When the open popup then returns cancelled, the stored event sends
 * navigation to the main or join popup instead. A normal finish may first run the close-teams
 * featured trigger and then completes. A cancel, or a controller that has died, cancels instead,
 * and a child sound controller lives between start and stop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core;
using BB.Controllers;
using BB.Commands;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Find;
using BB.Features.Teams.Join;
using BB.Features.Teams.MainTeamScreen;
using BB.Features.Teams.TeamManagement;
using BB.Features.Teams.TeamInfo;
using BB.Features.Teams.RequestsCenter;
using Monosyne;
using BB.Features.Teams.Common.Events;
using BB.Utils;
using BB.Features.Teams.Common.Communication;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved;

namespace BB.Features.Teams.Common.Controllers
{
	public class TeamsNavigationController : ControllerWithResultBase<Unit>
	{
		private readonly TeamNavigationModel _navigationModel;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IOpenFindTeamPopupCommand _openFindTeamPopupCommand;
		private readonly IOpenJoinTeamPopupCommand _openJoinTeamPopupCommand;
		private readonly IOpenTeamPopupCommand _openTeamPopupCommand;
		private readonly IOpenTeamManagementPopupCommand _openTeamManagementPopupCommand;
		private readonly IOpenTeamInfoPopupCommand _openTeamInfoPopupCommand;
		private readonly IOpenTeamRequestCenterCommand _openTeamRequestCenterCommand;
		private readonly ITeamsEventProducer _teamsEventProducer;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IShowJoinToPrivateTeamApprovedPopupCommand _showJoinToPrivateTeamApprovedPopupCommand;
		private readonly ITeamsCommunicationService _teamsCommunicationService;
		private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
		private readonly ITeamsEventDispatcher _teamsEventDispatcher;
		/// <summary>
		/// Back stack of visited popup types, with the last entry being the current popup; handling
		/// a type appends it, so back navigation removes entries before re-handling one.
		/// </summary>
		private readonly LinkedList<TeamNavigationType> _navigationStack;

		/// <summary>
		/// Set when the Join or Main popup returns a close request; it makes OnStart run the
		/// close-teams trigger before completing.
		/// </summary>
		private bool _shouldTriggerAfterTeamsFeatures;
		/// <summary>
		/// Pending approved or kicked event; when the current popup ends cancelled, it picks the
		/// replacement popup and is then cleared.
		/// </summary>
		private TeamEventModel _teamEventModel;
		private TeamsSoundController _teamsSoundController;

		public TeamsNavigationController(
			TeamNavigationModel navigationModel,
			ICreateControllerCommand createControllerCommand,
			IOpenFindTeamPopupCommand openFindTeamPopupCommand,
			IOpenJoinTeamPopupCommand openJoinTeamPopupCommand,
			IOpenTeamPopupCommand openTeamPopupCommand,
			IOpenTeamManagementPopupCommand openTeamManagementPopupCommand,
			IOpenTeamInfoPopupCommand openTeamInfoPopupCommand,
			IOpenTeamRequestCenterCommand openTeamRequestCenterCommand,
			ITeamsEventProducer teamsEventProducer,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IShowJoinToPrivateTeamApprovedPopupCommand showJoinToPrivateTeamApprovedPopupCommand,
			ITeamsCommunicationService teamsCommunicationService,
			ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider,
			ITeamsEventDispatcher teamsEventDispatcher)
		{
			_navigationModel = navigationModel;
			_createControllerCommand = createControllerCommand;
			_openFindTeamPopupCommand = openFindTeamPopupCommand;
			_openJoinTeamPopupCommand = openJoinTeamPopupCommand;
			_openTeamPopupCommand = openTeamPopupCommand;
			_openTeamManagementPopupCommand = openTeamManagementPopupCommand;
			_openTeamInfoPopupCommand = openTeamInfoPopupCommand;
			_openTeamRequestCenterCommand = openTeamRequestCenterCommand;
			_teamsEventProducer = teamsEventProducer;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_showJoinToPrivateTeamApprovedPopupCommand = showJoinToPrivateTeamApprovedPopupCommand;
			_teamsCommunicationService = teamsCommunicationService;
			_navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
			_teamsEventDispatcher = teamsEventDispatcher;
			_navigationStack = new LinkedList<TeamNavigationType>();
		}

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			_teamsSoundController = _createControllerCommand.CreateAndAddController<TeamsSoundController>(this);

			// Approved and kicked use the replay subscription; the approved handler clears that
			// source once it has handled an event.
			_teamsEventProducer.PrivateTeamRequestApprovedEventSource.SubscribeWithReplay(OnPrivateTeamRequestApproved);
			_teamsEventProducer.KickedEventSource.SubscribeWithReplay(OnKicked);
			_teamsEventProducer.KickedEventViewedEventSource.Subscribe(OnKickedEventViewed);

			// The open trigger is async void and not awaited, so navigation starts without waiting
			// for it.
			if (_navigationModel.ShouldTriggerFeaturedSystem)
			{
				TriggerOpenTeamsFeatures();
			}

			var navigationResult = await HandleNavigationAsync(_navigationModel);
			if (navigationResult.IsCancelled)
			{
				Cancel();
			}
			else
			{
				// Awaited so the features run before completion; the controller may die meanwhile,
				// hence the liveness check after it.
				if (_shouldTriggerAfterTeamsFeatures)
				{
					await TriggerCloseTeamsFeaturesAsync();
				}

				if (IsControllerDead)
				{
					Cancel();
				}
				else
				{
					Complete(Unit.Nothing);
				}
			}
		}

		protected override void OnStop()
		{
			// Mirrors OnStart: removes the sound controller and drops all three subscriptions so
			// the handlers no longer run after stop.
			this.RemoveIfNotNull(_teamsSoundController, true);

			_teamsEventProducer.PrivateTeamRequestApprovedEventSource.Unsubscribe(OnPrivateTeamRequestApproved);
			_teamsEventProducer.KickedEventSource.Unsubscribe(OnKicked);
			_teamsEventProducer.KickedEventViewedEventSource.Unsubscribe(OnKickedEventViewed);
		}

		protected override void OnDispose()
		{
		}

		private async Task<IOperationResult> HandleNavigationAsync(TeamNavigationModel navigation)
		{
			// Close ends the chain as completed without touching the stack.
			if (navigation.IsClose)
			{
				return OperationResult.Completed;
			}
			else if (navigation.ShouldNavigateToPrevious)
			{
				// Pops the current popup; the stack must hold it, since LinkedList.RemoveLast
				// throws on an empty list. The previous entry is removed too, because handling it
				// appends it again. Example: stack [Find, Main], back from Main gives [Find], then
				// [], and Find is reopened, leaving [Find].
				_navigationStack.RemoveLast();

				if (_navigationStack.Any())
				{
					var previousNavigation = _navigationStack.Last.Value;
					_navigationStack.RemoveLast();
					return await HandleNavigationAsync(TeamNavigationModel.Create(previousNavigation));
				}
				else
				{
					return OperationResult.Completed;
				}
			}

			var popupNavigation = navigation.Type;
			IOperationResult childPopupResult;

			switch (popupNavigation)
			{
				case TeamNavigationType.FindPopup:
					childPopupResult = await OpenFindTeamPopupAsync();
					break;
				case TeamNavigationType.JoinPopup:
					childPopupResult = await _openJoinTeamPopupCommand.ExecuteAsync(this);
					break;
				case TeamNavigationType.MainPopup:
					if (navigation.TryGetNavigationParameter(out TeamMainPopupNavigationParameters parameters))
					{
						childPopupResult = await _openTeamPopupCommand.ExecuteAsync(this, false, parameters.ShowTeamCreatedPopup);
					}
					else
					{
						childPopupResult = await _openTeamPopupCommand.ExecuteAsync(this, false, false);
					}
					break;
				case TeamNavigationType.InviteToTeamPopup:
					childPopupResult = await _openTeamPopupCommand.ExecuteAsync(this, true, false);
					// Invite opens the main popup in invite mode but is recorded as MainPopup, so
					// a back step returns to the plain main popup.
					popupNavigation = TeamNavigationType.MainPopup;
					break;
				case TeamNavigationType.ManagementPopup:
					childPopupResult = await OpenTeamManagementPopupAsync();
					break;
				case TeamNavigationType.InfoPopup:
					childPopupResult = await OpenInfoPopupAsync(navigation);
					break;
				case TeamNavigationType.TeamRequestCenter:
					childPopupResult = await _openTeamRequestCenterCommand.ExecuteAsync(this, null, false);
					break;
				case TeamNavigationType.InvitationsTeamRequestCenter:
					childPopupResult = await _openTeamRequestCenterCommand.ExecuteAsync(this, null, true);
					break;
				case TeamNavigationType.None:
					return OperationResult.Completed;
				default:
					throw new ArgumentOutOfRangeException($"Cannot navigate to popup type {popupNavigation}");
			}

			// If the controller died while the popup was open, its result is ignored and nothing
			// is recorded.
			if (IsControllerDead)
			{
				return OperationResult.Cancelled;
			}

			_navigationStack.AddLast(popupNavigation);

			// A cancelled popup with a stored event is replaced: Approved leads to MainPopup, any
			// other type (as set by OnKicked) to JoinPopup. The event is cleared first, so a
			// cancel of the replacement popup ends the chain.
			if (childPopupResult.IsCancelled)
			{
				if (_teamEventModel != null)
				{
					if (_teamEventModel.EventType == PrivateTeamEventType.Approved)
					{
						_teamEventModel = null;
						return await HandleNavigationAsync(TeamNavigationModel.Create(TeamNavigationType.MainPopup));
					}
					else
					{
						_teamEventModel = null;
						return await HandleNavigationAsync(TeamNavigationModel.Create(TeamNavigationType.JoinPopup));
					}
				}
				return OperationResult.Cancelled;
			}
			else if (childPopupResult is OperationResult<TeamNavigationModel> nextNavigationModelResult)
			{
				// Checks the requested type, so a close returned from an InviteToTeamPopup step
				// leaves the flag unset.
				if (navigation.Type.In(TeamNavigationType.JoinPopup, TeamNavigationType.MainPopup)
					&& nextNavigationModelResult.Result.IsClose)
				{
					_shouldTriggerAfterTeamsFeatures = true;
				}

				return await HandleNavigationAsync(nextNavigationModelResult.Result);
			}

			// A non-cancelled result that carries no next model completes the chain.
			return OperationResult.Completed;
		}

		private async void OnPrivateTeamRequestApproved(TeamEventModel eventModel)
		{
			// Team info picks the branch; if that request is cancelled through StopToken, the
			// event is left unhandled.
			var result = await _teamsCommunicationService.GetMyTeamInfoAsync(StopToken);

			if (result.IsCancelled)
			{
				return;
			}

			// The approved popup is shown only when IsNewTeam is false, and storing the event
			// makes the cancelled navigation reopen the main popup.
			if (!result.Result.IsNewTeam)
			{
				_teamEventModel = eventModel;

				using (var viewContext = ViewContext.CreateChild())
				{
					await _showJoinToPrivateTeamApprovedPopupCommand.ExecuteAsync(this, eventModel.TeamName, eventModel.TeamAvatarId, viewContext, StopToken);
				}
			}

			if (IsControllerAlive)
			{
				// Cancels the current popup and clears the source so this event is not replayed.
				// It then marks the notification as viewed on the service and, if still alive,
				// dispatches the viewed event.
				_navigationCancellationTokenSourceProvider.Cancel();
				_teamsEventProducer.PrivateTeamRequestApprovedEventSource.Clear();

				using (var viewContext = ViewContext.CreateChild())
				{
					await _teamsCommunicationService.ViewEventNotificationAsync(eventModel.Id, viewContext, StopToken);
				}

				if (IsControllerAlive)
				{
					_teamsEventDispatcher.DispatchPrivateTeamRequestViewed(eventModel);
				}
			}
		}

		private async void OnKicked(TeamEventModel eventModel)
		{
			var result = await _teamsCommunicationService.GetMyTeamInfoAsync(StopToken);

			if (result.IsCancelled)
			{
				return;
			}

			// The kick is acted on only when IsNewTeam is true. Storing the event makes the
			// cancelled popup give way to JoinPopup, and background sound is paused through the
			// dispatcher.
			if (result.Result.IsNewTeam)
			{
				_teamEventModel = eventModel;
				_navigationCancellationTokenSourceProvider.Cancel();
				_teamsEventDispatcher.DispatchBackgroundSoundStateChanged(false);
			}
		}

		private async void TriggerOpenTeamsFeatures()
		{
			await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.OpenTeams, this);
		}

		private Task TriggerCloseTeamsFeaturesAsync()
		{
			return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.CloseTeams, this);
		}

		private void OnKickedEventViewed(TeamEventModel teamEventModel)
		{
			// Clears the stored event only when it is the one just viewed, so a later cancellation
			// no longer redirects navigation.
			if (_teamEventModel?.Id == teamEventModel.Id)
			{
				_teamEventModel = null;
			}
		}

		private async Task<IOperationResult<TeamNavigationModel>> OpenFindTeamPopupAsync()
		{
			// The child view context is disposed only after the awaited popup finishes, because
			// the await sits inside the using block.
			using (var viewContext = ViewContext.CreateChild())
			{
				return await _openFindTeamPopupCommand.ExecuteAsync(this, viewContext, StopToken);
			}
		}

		private async Task<IOperationResult<TeamNavigationModel>> OpenTeamManagementPopupAsync()
		{
			using (var viewContext = ViewContext.CreateChild())
			{
				return await _openTeamManagementPopupCommand.ExecuteAsync(this, viewContext, StopToken);
			}
		}

		private async Task<IOperationResult<TeamNavigationModel>> OpenInfoPopupAsync(TeamNavigationModel navigation)
		{
			if (navigation.TryGetNavigationParameter(out TeamInfoPopupNavigationParameters parameters))
			{
				using (var viewContext = ViewContext.CreateChild())
				{
					return await _openTeamInfoPopupCommand.ExecuteAsync(this, viewContext, parameters.TeamId);
				}
			}
			// With no info parameters, returns an empty result; it is not completed, so it counts as
			// cancelled and navigation ends as cancelled.
			return new OperationResult<TeamNavigationModel>();
		}
	}
}
