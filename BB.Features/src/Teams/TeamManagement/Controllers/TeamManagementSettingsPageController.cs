/*
 * Drives the team settings page by writing the chosen minimum join level and the public or private
 * type straight into the team model taken from the page model. The view is created in
 * OnInitialize, wired and added to the Canvas in OnStart, unwired and removed in OnStop, and
 * disposed in OnDispose. OnStart and OnStop must therefore run between those two calls.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Events;
using BB.Features.Teams.TeamManagement.Models;
using BB.Features.Teams.TeamManagement.Views;
using System;
using System.Linq;

namespace BB.Features.Teams.TeamManagement.Controllers
{
	internal class TeamManagementSettingsPageController : ControllerBase
	{
		private readonly TeamModel _teamModel;
		private readonly TeamManagementConfig _config;
		private readonly IUiFactory _uiFactory;
		private readonly ITeamManagementPathResolver _teamsPathResolver;
		private ITeamManagementSettingsPageView _view;
		/// <summary>
		/// True while the player's own level meets the team's minimum join level. It starts from
		/// the model's value and is updated only through OnLevelChanged.
		/// </summary>
		private bool _isValid;
		private readonly GameSession _gameSession;
		private readonly ITeamsSettings _teamsSettings;

		public TeamManagementSettingsPageController(
			TeamPageModel teamPageModel,
			IUiFactory uiFactory,
			ITeamManagementPathResolver teamsPathResolver,
			GameSession gameSession,
			ITeamsSettings teamsSettings
		)
		{
			_teamModel = teamPageModel.TeamModel;
			_config = teamPageModel.Config;
			_uiFactory = uiFactory;
			_teamsPathResolver = teamsPathResolver;
			_gameSession = gameSession;
			_teamsSettings = teamsSettings;
			_isValid = _teamModel.Restrictions.MinLevelToJoin <= _gameSession.UserInventory.LevelInfo.Level;
		}

		protected override void OnInitialize()
		{
			_view = _uiFactory.Create<ITeamManagementSettingsPageView>(_teamsPathResolver.GetTeamSettingsPagePath(), true);
		}

		protected override void OnStart()
		{
			_view.LevelChanged += OnLevelChanged;
			_view.TeamTypeChanged += OnTeamTypeChanged;
			_view.Setup(
				_teamModel.Type == TeamType.Public,
				_teamModel.Restrictions.MinLevelToJoin,
				_config.MinLevel.ToArray(),
				_gameSession.UserInventory.LevelInfo.Level,
				_teamsSettings.UnlockLevel);
			Canvas.AddChild(_view);
		}

		protected override void OnStop()
		{
			_view.LevelChanged -= OnLevelChanged;
			_view.TeamTypeChanged -= OnTeamTypeChanged;
			Canvas.RemoveChild(_view);
		}

		protected override void OnDispose()
		{
			_view.Dispose();
		}

		private void OnLevelChanged(int level)
		{
			_teamModel.Restrictions.MinLevelToJoin = level;
			var isValid = level <= _gameSession.UserInventory.LevelInfo.Level;
			// Only a change in validity is reported. With player level 10, moving the minimum from
			// 5 to 15 dispatches a false event, and moving it on to 20 sends nothing.
			if (isValid != _isValid)
			{
				_isValid = isValid;
				DispatchBubblingEvent(new TeamPageValidationChangedEvent(_isValid));
			}
		}

		private void OnTeamTypeChanged(bool isPublic)
		{
			_teamModel.Type = isPublic ? TeamType.Public : TeamType.Private;
		}
	}
}
