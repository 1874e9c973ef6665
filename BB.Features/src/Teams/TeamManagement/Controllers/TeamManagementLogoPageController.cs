/*
 * Logo picker page of the team wizard, showing one configured category of logos at a time in a
 * grid. The chosen id is written into the shared team model. The first pick bubbles a validation
 * event so the parent marks the page complete.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Events;
using BB.Features.Teams.TeamManagement.Models;
using BB.Features.Teams.TeamManagement.Views;
using BB.Utils;

namespace BB.Features.Teams.TeamManagement.Controllers
{
	internal class TeamManagementLogoPageController : ControllerBase
	{
		private readonly TeamManagementConfig _config;
		private readonly TeamModel _teamModel;
		private readonly IUiFactory _uiFactory;
		private readonly ITeamManagementPathResolver _teamsPathResolver;

		private ITeamManagementLogoPageView _view;
		/// <summary>
		/// Index into the config's LogoCategories; it stays 0 unless a logo is already chosen or a
		/// category is clicked.
		/// </summary>
		private int _currentCategory;

		public TeamManagementLogoPageController(TeamPageModel teamPageModel, IUiFactory uiFactory, ITeamManagementPathResolver teamsPathResolver)
		{
			_config = teamPageModel.Config;
			_teamModel = teamPageModel.TeamModel;
			_uiFactory = uiFactory;
			_teamsPathResolver = teamsPathResolver;
		}

		protected override void OnInitialize()
		{
			_view = _uiFactory.Create<ITeamManagementLogoPageView>(_teamsPathResolver.GetTeamLogoPagePath());
		}

		protected override void OnStart()
		{
			if (_teamModel.IsLogoSelected)
			{
				// Opens on the category holding the chosen logo. If the logo is in no category,
				// the first category is shown.
				_currentCategory = Math.Max(0, _config.LogoCategories.IndexOf(x => x.LogoIds.Contains(_teamModel.LogoId)));
			}
			// The grid is filled before the view is added to the canvas.
			SetupCategory();
			
			_view.OnCategoryClicked += OnCategoryClicked;
			_view.OnLogoSelected += OnLogoSelected;
			
			Canvas.AddChild(_view);
		}

		protected override void OnStop()
		{
			_view.OnCategoryClicked -= OnCategoryClicked;
			_view.OnLogoSelected -= OnLogoSelected;
			
			Canvas.RemoveChild(_view);
		}

		protected override void OnDispose()
		{
			_view.Dispose();
		}

		private void OnCategoryClicked(int categoryIndex)
		{
			// Clicking the category already shown skips rebuilding the grid.
			if (categoryIndex == _currentCategory)
			{
				return;
			}

			_currentCategory = categoryIndex;
			SetupCategory();
		}

		private void OnLogoSelected(string id)
		{
			// Checked before the id is stored, so the valid event is only dispatched while
			// IsLogoSelected is still false.
			if (!_teamModel.IsLogoSelected)
			{
				DispatchBubblingEvent(new TeamPageValidationChangedEvent(true));
			}
			
			_teamModel.LogoId = id;
		}

		private void SetupCategory()
		{
			var categoryLogoIds = _config.LogoCategories[_currentCategory].LogoIds;
			// Builds one view model per logo id in the category and marks the one equal to the
			// team's LogoId as selected, e.g. ids a, b, c with LogoId b gives only b selected.
			var viewModels = categoryLogoIds.SelectArray(x => new SelectTeamLogoViewModel
			{
				LogoId = x,
				Selected = x == _teamModel.LogoId,
			});
			// The grid size comes from the config's column and row counts.
			_view.SetDataModel(new SelectTeamLogoDataModel(_config.LogoConfig.Columns, _config.LogoConfig.Rows, viewModels));

			_view.SetupCategory(_currentCategory);
		}
	}
}
