/*
 * Drives the find-team popup. It shows an initial list of matching teams, runs paged searches by
 * name, and sends each row's actions (leave, cancel request, ask, join, info) to commands and
 * child popups, then completes with the navigation model the popup closes with. The matching list
 * is kept in _matchingCache and shown again when the search text is cleared, while name searches
 * page through _searchOffset. Team status and team update events change both the cache and the
 * displayed models, then rebuild the table. Views are created in OnInitialize, handlers are
 * attached in OnStart and detached in OnStop, and views are disposed in OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.CommonModules.Leave;
using BB.Features.Teams.CommonModules.Switch;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.Find.Models;
using BB.Features.Teams.Find.Views;
using BB.Features.Teams.TeamInfo;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using JetBrains.Annotations;

namespace BB.Features.Teams.Find
{
	internal class FindTeamController : ControllerWithResultBase<TeamNavigationModel>
	{
		[NotNull] private readonly ITeamsCommunicationService _teamsCommunicationService;
		[NotNull] private readonly IShowPopupCommand _showPopupCommand;
		[NotNull] private readonly IOverlayFactory _overlayFactory;
		[NotNull] private readonly IOpenTeamInfoPopupCommand _openTeamInfoPopupCommand;
		[NotNull] private readonly MyTeamInfo _myTeamInfo;
		[NotNull] private readonly ITeamsEventProducer _teamsEventProducer;
		[NotNull] private readonly ITeamsViewFactory _teamsViewFactory;
		[NotNull] private readonly GameSession _gameSession;
		[NotNull] private readonly IOpenSwitchTeamPopupCommand _openSwitchTeamPopupCommand;
		[NotNull] private readonly IOpenLeaveTeamPopupCommand _openLeaveTeamPopupCommand;
		[NotNull] private readonly IJoinTeamCommand _joinTeamCommand;
		[NotNull] private readonly ITeamsAnalytics _teamsAnalytics;
		[NotNull] private readonly ITeamsEventDispatcher _teamsEventDispatcher;
		/// <summary>
		/// Passed as-is to FindMatchingTeamAsync and may be null.
		/// </summary>
		[CanBeNull] private readonly string _uuid;
		/// <summary>
		/// Captured once at construction, unlike _myTeamInfo.HasTeam, which changes as status
		/// events arrive; HandleJoinNavigation reads this snapshot.
		/// </summary>
		private readonly bool _isInTeam;
		private IFindTeamPopup _popup;
		private ITeamJoinLevelTooltip _joinLevelTooltip;
		private ITeamIsFullTooltip _teamIsFullTooltip;
		/// <summary>
		/// Offset of the next page of a name search: Go resets it to 0, and each completed name
		/// search replaces it with the server's NextOffset.
		/// </summary>
		private int _searchOffset;
		/// <summary>
		/// Text that Load More searches again; set only after a Go search completes or when the
		/// text is cleared.
		/// </summary>
		[NotNull] private string _previousSearch;
		/// <summary>
		/// Matching-team list and its NextOffset; shown on start and after clearing, and replaced
		/// by each matching page that Load More fetches.
		/// </summary>
		[NotNull] private FindTeamResult _matchingCache;
		/// <summary>
		/// True while the displayed list comes from a name search rather than the matching list.
		/// </summary>
		private bool _isSearched;
		/// <summary>
		/// Tracks whether the validation message is hidden; starting true means a first valid
		/// search does not call HideValidationMessage.
		/// </summary>
		private bool _isValid = true;

		public FindTeamController([NotNull] Parameters parameters,
			[NotNull] ITeamsCommunicationService teamsCommunicationService,
			[NotNull] IShowPopupCommand showPopupCommand,
			[NotNull] IOverlayFactory overlayFactory,
			[NotNull] IOpenTeamInfoPopupCommand openTeamInfoPopupCommand,
			[NotNull] ITeamsEventProducer teamsEventProducer,
			[NotNull] ITeamsViewFactory teamsViewFactory,
			[NotNull] GameSession gameSession,
			[NotNull] IOpenSwitchTeamPopupCommand openSwitchTeamPopupCommand,
			[NotNull] IOpenLeaveTeamPopupCommand openLeaveTeamPopupCommand,
			[NotNull] IJoinTeamCommand joinTeamCommand,
			[NotNull] ITeamsAnalytics teamsAnalytics,
			[NotNull] ITeamsEventDispatcher teamsEventDispatcher)
		{
			_matchingCache = parameters.MatchingResult;
			_myTeamInfo = parameters.MyTeamInfo;
			_uuid = parameters.Uuid;
			_isInTeam = parameters.MyTeamInfo.HasTeam;
			_teamsCommunicationService = teamsCommunicationService;
			_showPopupCommand = showPopupCommand;
			_overlayFactory = overlayFactory;
			_openTeamInfoPopupCommand = openTeamInfoPopupCommand;
			_teamsEventProducer = teamsEventProducer;
			_teamsViewFactory = teamsViewFactory;
			_gameSession = gameSession;
			_openSwitchTeamPopupCommand = openSwitchTeamPopupCommand;
			_openLeaveTeamPopupCommand = openLeaveTeamPopupCommand;
			_joinTeamCommand = joinTeamCommand;
			_teamsAnalytics = teamsAnalytics;
			_teamsEventDispatcher = teamsEventDispatcher;
			_previousSearch = string.Empty;
		}

		protected override void OnInitialize()
		{
			_popup = _teamsViewFactory.CreateFindTeamPopup();
			_joinLevelTooltip = _teamsViewFactory.CreateJoinLevelTooltip();
			_teamIsFullTooltip = _teamsViewFactory.CreateTeamIsFullTooltip();
			// Fills the popup from the cache before it is shown, so no request is made on open.
			SetMatchingResult(_popup);
		}

		private void SetMatchingResult([NotNull] IFindTeamPopup popup)
		{
			// An empty cache shows the no-teams state, which differs from ShowNoResult used for an
			// empty search.
			if (_matchingCache.Teams.Any())
			{
				popup.ShowTeams();
				SetDataModel(_matchingCache.Teams);
			}
			else
			{
				popup.ShowNoTeams();
			}
		}

		protected override async void OnStart()
		{
			_popup.LoadMoreClicked += OnLoadMoreClicked;
			_popup.GoClicked += OnGoClicked;
			_popup.TextCleared += OnTextCleared;
			_popup.TeamButtonClicked += OnTeamButtonClicked;
			_teamsEventProducer.TeamStatusUpdated += OnTeamsStatusUpdated;
			_teamsEventProducer.TeamOperationCompleted += OnTeamOperationCompleted;
			// Waits until the popup closes; the result carries whatever was passed to DoClose.
			var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, new TeamsShowingBehavior());

			// If the controller stopped while awaiting, or the popup was cancelled, it cancels
			// instead of completing.
			if (IsControllerDead || result.IsCancelled)
			{
				Cancel();
				return;
			}

			Complete(result.Result);
		}

		protected override void OnStop()
		{
			_popup.LoadMoreClicked -= OnLoadMoreClicked;
			_popup.GoClicked -= OnGoClicked;
			_popup.TextCleared -= OnTextCleared;
			_popup.TeamButtonClicked -= OnTeamButtonClicked;
			_teamsEventProducer.TeamStatusUpdated -= OnTeamsStatusUpdated;
			_teamsEventProducer.TeamOperationCompleted -= OnTeamOperationCompleted;
		}

		protected override void OnDispose()
		{
			_joinLevelTooltip.Dispose();
			_teamIsFullTooltip.Dispose();
			_popup.Dispose();
		}

		private async void OnLoadMoreClicked()
		{
			_teamsAnalytics.SendFindTeamLoadMoreButtonClicked();

			// Text shorter than the popup's minimum length pages the matching list from
			// _matchingCache.NextOffset; longer text continues the name search from _searchOffset.
			await SearchAsync(_previousSearch);
		}

		private async void OnGoClicked()
		{
			_teamsAnalytics.SendFindTeamSearchButtonClicked();

			if (!TrimAndValidate())
			{
				return;
			}

			// A new query starts from the first page.
			_searchOffset = 0;

			var result = await SearchAsync(_popup.SearchText);

			if (result.IsCompleted)
			{
				// Saved only on completion, so a cancelled search leaves Load More paging the
				// earlier query.
				_previousSearch = _popup.SearchText;
			}
		}

		private void OnTextCleared()
		{
			// Without a name search the current list is already the matching list and stays as it
			// is.
			if (!_isSearched)
			{
				return;
			}

			// Load More then uses the cleared text, which selects matching-team paging whenever it
			// is shorter than the minimum length.
			_previousSearch = _popup.SearchText;
			_isSearched = false;
			SetMatchingResult(_popup);
		}

		private void OnTeamOperationCompleted(TeamOperationEventType eventType, TeamModel model)
		{
			// Only Update events are handled; other operation types are ignored.
			if (eventType == TeamOperationEventType.Update)
			{
				// The cached TeamModel and the displayed TeamInfoModel are updated separately, and
				// either may be missing.
				var modelToUpdate = _matchingCache.Teams.FirstOrDefault(x => x.Id == model.Id);
				if (modelToUpdate != null)
				{
					UpdateTeamRow(modelToUpdate, model);
				}

				if (_popup.TeamDataModel.TryGetTeam(model.Id, out var infoModel))
				{
					UpdateTeamRow(infoModel, model);
				}

				RefreshTable();
			}
		}

		/// <summary>
		/// Copies only type, join level, description and logo; member count and role are left as
		/// they are.
		/// </summary>
		private static void UpdateTeamRow(TeamModel modelToUpdate, TeamModel model)
		{
			modelToUpdate.Type = model.Type;
			modelToUpdate.Restrictions.MinLevelToJoin = model.Restrictions.MinLevelToJoin;
			modelToUpdate.Description = model.Description;
			modelToUpdate.LogoId = model.LogoId;
		}

		private void OnTeamsStatusUpdated(TeamChangedEventType eventType, string teamId)
		{
			// Only LeaveTeam and SwitchTeam can set this, when a displayed row is removed.
			var isResetNeeded = false;
			switch (eventType)
			{
				case TeamChangedEventType.CancelRequest:
					// The row's Requested role is dropped when RefreshTable rebuilds it through
					// GetTemplateViewModel.
					_myTeamInfo.RequestedTeamsIds.Remove(teamId);
					break;
				case TeamChangedEventType.JoinTeam:
					OnTeamJoined(teamId);
					break;
				case TeamChangedEventType.LeaveTeam:
					isResetNeeded = OnTeamLeft();
					break;
				case TeamChangedEventType.SwitchTeam:
					isResetNeeded = OnTeamLeft();
					OnTeamJoined(teamId);
					break;
				default:
					throw new ArgumentOutOfRangeException($"Cannot handle event of type {eventType}");
			}

			// Rebuilding rows recomputes roles and the own-team flag from the updated _myTeamInfo.
			RefreshTable(isResetNeeded);
		}

		private void OnTeamJoined(string teamId)
		{
			// A private team in the displayed list is recorded as a pending request and returns
			// without setting TeamId; a team not displayed falls through and becomes TeamId
			// whatever its type.
			if (_popup.TeamDataModel.TryGetTeam(teamId, out var team))
			{
				if (team.Type == TeamType.Private)
				{
					_myTeamInfo.RequestedTeamsIds.Add(teamId);
					return;
				}

				// Joining a public team drops all pending requests and adds one to the displayed
				// member count.
				_myTeamInfo.RequestedTeamsIds.Clear();
				team.MembersCount++;
			}

			_myTeamInfo.TeamId = teamId;
			// The cached copy's count is raised separately from the displayed one.
			var cacheTeam = _matchingCache.Teams.FirstOrDefault(x => x.Id == teamId);
			if (cacheTeam != null)
			{
				cacheTeam.MembersCount++;
			}
		}

		/// <summary>
		/// Lowers the member count of the user's current team in both the cache and the display,
		/// and removes a team that reaches zero. For example, a team with 1 member goes to 0 and
		/// disappears from both lists. Returns true only when a displayed row was removed, so the
		/// caller resets the scroll offset.
		/// </summary>
		private bool OnTeamLeft()
		{
			var isStateChanged = false;
			var userTeamId = _myTeamInfo.TeamId;

			var userTeam = _matchingCache.Teams.FirstOrDefault(x => x.Id == userTeamId);
			if (userTeam != null)
			{
				userTeam.MembersCount--;
				if (userTeam.MembersCount == 0)
				{
					// Rebuilt with the same NextOffset, so matching paging continues where it was.
					_matchingCache = new FindTeamResult(_matchingCache.Teams.Except(new[] { userTeam }).ToList(), _matchingCache.NextOffset);
				}
			}

			if (_popup.TeamDataModel.TryGetTeam(userTeamId, out var team))
			{
				team.MembersCount--;
				if (team.MembersCount == 0)
				{
					// Rebuilt through GetTeamDataModel so the load-more row follows the current
					// search state.
					_popup.TeamDataModel = GetTeamDataModel(_popup.TeamDataModel.Teams.Where(x => x != team).ToList());
					isStateChanged = true;
				}
			}

			// Cleared last because userTeamId is needed for both lookups above.
			_myTeamInfo.TeamId = string.Empty;

			return isStateChanged;
		}

		[NotNull]
		private async Task<IOperationResult> SearchAsync([NotNull] string searchText)
		{
			// The spinner overlay covers the whole request and is disposed even if the await
			// throws.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				var findResult = await FindTeamAsync(searchText);
				// A cancelled search leaves the list untouched; the result is still returned so
				// OnGoClicked can check it.
				if (findResult.IsCompleted)
				{
					var teams = findResult.Result;
					SetDataModel(teams);
					if (teams.Any())
					{
						_popup.ShowTeams();
					}
					else
					{
						_popup.ShowNoResult();
					}
				}

				return findResult;
			}
		}

		/// <summary>
		/// Picks matching paging or name search by comparing the text length with the popup's
		/// minimum. Go only reaches here with valid text, so the matching path comes from Load
		/// More. For example, with _previousSearch empty, the page at _matchingCache.NextOffset
		/// replaces the cache, and SearchAsync then shows only that page rather than appending it.
		/// </summary>
		private async Task<IOperationResult<IReadOnlyList<TeamModel>>> FindTeamAsync([NotNull] string searchText)
		{
			IOperationResult<FindTeamResult> result;
			using (var viewContext = ViewContext.CreateChild())
			{
				if (searchText.Length < _popup.SearchMinLength)
				{
					result = await _teamsCommunicationService.FindMatchingTeamAsync(_matchingCache.NextOffset, _uuid, viewContext, StopToken);
					if (result.IsCancelled)
					{
						// Returns before any field changes, so cache, offsets and flags stay as
						// they were.
						return new OperationResult<IReadOnlyList<TeamModel>>();
					}

					_matchingCache = result.Result;
					// The matching list keeps the load-more row, see GetTeamDataModel.
					_isSearched = false;
				}
				else
				{
					result = await _teamsCommunicationService.FindTeamAsync(new FindTeamModel(searchText, _searchOffset), viewContext, StopToken);
					if (result.IsCancelled)
					{
						return new OperationResult<IReadOnlyList<TeamModel>>();
					}

					// A NextOffset of 0 removes the load-more row for this query.
					_searchOffset = result.Result.NextOffset;
					_isSearched = true;
				}
			}

			return new OperationResult<IReadOnlyList<TeamModel>>(result.Result.Teams);
		}

		private async void OnTeamButtonClicked([NotNull] IFindTeamTemplate template, TeamActionType actionType, [NotNull] TeamInfoModel model)
		{
			switch (actionType)
			{
				case TeamActionType.Leave:
					await HandleLeaveClickedAsync(model);
					break;
				case TeamActionType.Cancel:
					await HandleCancelClickedAsync(model);
					break;
				// Ask and Join run the same handler and differ only in the analytics event sent.
				case TeamActionType.Ask:
					_teamsAnalytics.SendFindTeamAskToJoinButtonClicked();
					await HandleJoinClickedAsync(model, template);
					break;
				case TeamActionType.Join:
					_teamsAnalytics.SendFindTeamJoinButtonClicked();
					await HandleJoinClickedAsync(model, template);
					break;
				case TeamActionType.Info:
					await HandleTeamClickedAsync(model);
					break;
				default:
					throw new ArgumentOutOfRangeException($"Cannot handle action {actionType}");
			}
		}

		private async Task HandleLeaveClickedAsync([NotNull] TeamInfoModel model)
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			using (var childContext = ViewContext.CreateChild())
			{
				var result = await _openLeaveTeamPopupCommand.ExecuteAsync(model.Name, childContext, StopToken);

				// Closes only if the controller is still alive after the leave popup, then
				// navigates to the join popup.
				if (result.IsCompleted && IsControllerAlive)
				{
					_popup.DoClose(TeamNavigationModel.Create(TeamNavigationType.JoinPopup));
				}
			}
		}

		private async Task HandleCancelClickedAsync([NotNull] TeamModel model)
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			using (var childContext = ViewContext.CreateChild())
			{
				// The result is not inspected; the requested-id list changes only through the
				// CancelRequest event in OnTeamsStatusUpdated.
				await _teamsCommunicationService.CancelRequestTeamAsync(model.Id, childContext, StopToken);
			}
		}

		private async Task HandleTeamClickedAsync([NotNull] TeamModel model)
		{
			using (var viewContext = ViewContext.CreateChild())
			{
				var result = await _openTeamInfoPopupCommand.ExecuteAsync(this, viewContext, model.Id);
				// Closing the info popup or going back keeps the finder open; any other result
				// closes it with that navigation.
				if (result.IsCancelled || result.Result.IsClose || result.Result.ShouldNavigateToPrevious)
				{
					return;
				}

				_popup.DoClose(result.Result);
			}
		}

		private async Task HandleJoinClickedAsync([NotNull] TeamInfoModel model, [NotNull] IFindTeamTemplate template)
		{
			// Checks run in order: level too low, then team full, then switch if already in a
			// team, or else join.
			if (!model.IsAllowedByLevel)
			{
				// Events are blocked and a spinner is shown while the row scrolls into view,
				// before the tooltip is placed at its position.
				using (_popup.BlockEvents())
				using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
				{
					await _popup.ScrollToAsync(template, StopToken);
				}
				_joinLevelTooltip.SetLevel(model.Restrictions.MinLevelToJoin);
				// Scrolling is disabled only while ShowInPosition runs.
				using (_popup.DisableScroll())
				{
					_joinLevelTooltip.ShowInPosition(Canvas, template.TooltipPosition);
				}

				return;
			}

			if (!model.CanJoin)
			{
				_teamIsFullTooltip.ShowInPosition(Canvas, template.TooltipPosition);
				return;
			}

			// Uses the live HasTeam, not the _isInTeam snapshot.
			if (_myTeamInfo.HasTeam)
			{
				await HandleSwitchTeamAsync(model);
			}
			else
			{
				await HandleJoinTeamAsync(model);
			}
		}

		private async Task HandleSwitchTeamAsync([NotNull] TeamInfoModel model)
		{
			using (var childViewContext = ViewContext.CreateChild())
			{
				var switchModel = new SwitchTeamModel(_myTeamInfo.TeamId, model.Id, model.Name, model.IsPrivate);
				var result = await _openSwitchTeamPopupCommand.ExecuteAsync(switchModel, this, childViewContext);
				if (IsControllerDead || result.IsCancelled)
				{
					return;
				}

				HandleJoinNavigation(model, result.Result);
			}
		}

		private async Task HandleJoinTeamAsync([NotNull] TeamInfoModel model)
		{
			using (var childViewContext = ViewContext.CreateChild())
			{
				var result = await _joinTeamCommand.ExecuteAsync(model.Id, childViewContext, StopToken);
				if (IsControllerDead || result.IsCancelled)
				{
					return;
				}

				HandleJoinNavigation(model, result.Result);
			}
		}

		private void HandleJoinNavigation([NotNull] TeamInfoModel model, JoinTeamResult result)
		{
			// Joined public goes to the main screen. Joined private, when the user was in a team
			// at open, turns the background sound off and goes to the join popup. Joined private
			// when not in a team at open leaves the popup open. Any other result cancels the
			// popup.
			if (result == JoinTeamResult.Joined)
			{
				if (model.IsPublic)
				{
					_popup.DoClose(TeamNavigationModel.CreateMain(true));
				}
				else if (_isInTeam)
				{
					_teamsEventDispatcher.DispatchBackgroundSoundStateChanged(false);
					_popup.DoClose(TeamNavigationModel.Create(TeamNavigationType.JoinPopup));
				}
			}
			else
			{
				_popup.Cancel();
			}
		}

		private bool TrimAndValidate()
		{
			// The trimmed text is written back so the field and the later search use the same
			// text.
			var text = _popup.SearchText.Trim();
			_popup.SearchText = text;

			if (text.Length < _popup.SearchMinLength)
			{
				_isValid = false;
				_popup.ShowValidationMessage();
			}
			else
			{
				// Hides the message only if an earlier invalid search showed it.
				if (!_isValid)
				{
					_popup.HideValidationMessage();
				}

				_isValid = true;
			}

			return _isValid;
		}

		private void SetDataModel([NotNull] IReadOnlyList<TeamModel> teams)
		{
			var teamModels = teams.Select(GetTemplateViewModel).ToList();
			_popup.TeamDataModel = GetTeamDataModel(teamModels);
			// Any replaced list scrolls back to the top.
			_popup.ResetContentOffset();
		}

		private void RefreshTable(bool isResetNeeded = false)
		{
			// Rows are rebuilt from the displayed teams, so roles, the own-team flag and the
			// user's level are recomputed, and the scroll position is kept unless a reset is
			// requested.
			var teamModels = _popup.TeamDataModel.Teams.Select(GetTemplateViewModel).ToList();
			_popup.TeamDataModel = GetTeamDataModel(teamModels);
			if (isResetNeeded)
			{
				_popup.ResetContentOffset();
			}

			if (teamModels.Any())
			{
				_popup.ShowTeams();
			}
			else
			{
				_popup.ShowNoTeams();
			}
		}

		[NotNull]
		private FindTeamDataModel GetTeamDataModel([NotNull] List<TeamInfoModel> templateViewModels)
		{
			var model = new FindTeamDataModel(templateViewModels);

			// Matching lists always get a load-more row; name searches keep it only while the last
			// NextOffset is non-zero. For example, a search returning NextOffset 0 shows no row.
			if (!_isSearched || _searchOffset != 0)
			{
				model.Rows.Add(new FindTeamLoadMoreTemplateModel());
			}

			return model;
		}

		[NotNull]
		private TeamInfoModel GetTemplateViewModel([NotNull] TeamModel team)
		{
			// Changes Role on the shared TeamModel in place, which also affects the cached copy.
			team.Role = _myTeamInfo.RequestedTeamsIds.Contains(team.Id) ? TeamRole.Requested : TeamRole.None;
			// The user's level is read from the session on every rebuild.
			return new TeamInfoModel(team, team.Id == _myTeamInfo.TeamId, _gameSession.UserInventory.LevelInfo.Level);
		}

		public sealed class Parameters
		{
			[NotNull] public readonly FindTeamResult MatchingResult;
			[NotNull] public readonly MyTeamInfo MyTeamInfo;
			[CanBeNull] public readonly string Uuid;

			public Parameters([NotNull] FindTeamResult matchingResult, [NotNull] MyTeamInfo myTeamInfo, [CanBeNull] string uuid)
			{
				MatchingResult = matchingResult;
				MyTeamInfo = myTeamInfo;
				Uuid = uuid;
			}
		}
	}
}
