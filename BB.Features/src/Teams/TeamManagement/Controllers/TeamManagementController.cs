/*
 * Runs a three-page team create-or-edit wizard (Profile, Logo, Settings) inside one popup, and
 * completes with the navigation model that the popup closes with. Each page is a child controller
 * built into a popup canvas from the shared team model. Pages report their validity through
 * bubbling events, which update a per-page completion map that drives the back, next, create and
 * page-indicator buttons. Before switching pages, navigation waits on the latest input validation
 * task, builds the new page off-screen and removes the old one after the slide animation. The
 * create and save buttons send the team model to the teams service and close the popup on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Rewards;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Components;
using BB.Features.Teams.TeamManagement.Events;
using BB.Features.Teams.TeamManagement.Models;
using BB.Features.Teams.TeamManagement.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.TeamManagement.Controllers
{
	internal class TeamManagementController : ControllerWithResultBase<TeamNavigationModel>
	{
		/// <summary>
		/// Caller inputs: the team being created or edited, and the cost model whose Cost is
		/// compared with the user's credits before a team is created.
		/// </summary>
		public sealed class Parameters
		{
			public readonly TeamModel TeamModel;
			public readonly TeamCostModel CostModel;

			public Parameters(TeamModel teamModel, TeamCostModel costModel)
			{
				TeamModel = teamModel;
				CostModel = costModel;
			}
		}
		
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly ITeamManagementPathResolver _teamsPathResolver;
		private readonly IUiFactory _uiFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly ITeamsCommunicationService _teamCommunicationService;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IOpenStoreCommand _openStoreCommand;
		private readonly GameSession _gameSession;
		private readonly IRewardsManager _rewardsManager;
		private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
		private readonly ITeamsAnalytics _teamsAnalytics;

		private readonly TeamModel _teamModel;
		private readonly TeamCostModel _costModel;
		/// <summary>
		/// Whether each page currently counts as complete. Its entry count also sets how many page
		/// buttons UpdatePageButtons walks.
		/// </summary>
		private readonly Dictionary<TeamManagementPage, bool> _pageCompletionMap;

		private ITeamManagementPopup _popup;
		private ControllerBase _currentPageController;
		private TeamManagementPage _currentPage;
		/// <summary>
		/// Holds the latest validation task handed up by a page input. It starts as a completed
		/// true so navigation is allowed before any input has happened.
		/// </summary>
		private Task<bool> _validationTask;
		private TeamManagementConfig _config;
		
		public TeamManagementController(Parameters parameters, IShowPopupCommand showPopupCommand, ITeamManagementPathResolver teamsPathResolver,
			IUiFactory uiFactory, ICreateControllerCommand createControllerCommand, ITeamsCommunicationService teamCommunicationService,
			IOverlayFactory overlayFactory, IResourceConfigLoader resourceConfigLoader, IOpenStoreCommand openStoreCommand, 
			GameSession gameSession, IRewardsManager rewardsManager, ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider,
			ITeamsAnalytics teamsAnalytics)
		{
			_showPopupCommand = showPopupCommand;
			_teamsPathResolver = teamsPathResolver;
			_uiFactory = uiFactory;
			_createControllerCommand = createControllerCommand;
			_teamCommunicationService = teamCommunicationService;
			_overlayFactory = overlayFactory;
			_resourceConfigLoader = resourceConfigLoader;
			_openStoreCommand = openStoreCommand;
			_gameSession = gameSession;
			_rewardsManager = rewardsManager;
			_navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
			_teamsAnalytics = teamsAnalytics;
			
			_teamModel = parameters.TeamModel;
			_costModel = parameters.CostModel;
			
			// A new team starts with Profile and Logo incomplete, while an edited team starts with
			// both complete. Settings is complete when the user's level reaches the join
			// restriction, e.g. MinLevelToJoin 10 with Level 12 gives true.
			_pageCompletionMap = new Dictionary<TeamManagementPage, bool>
			{
				{TeamManagementPage.Profile, !_teamModel.IsNewTeam},
				{TeamManagementPage.Logo, !_teamModel.IsNewTeam},
				{TeamManagementPage.Settings, _teamModel.Restrictions.MinLevelToJoin <= _gameSession.UserInventory.LevelInfo.Level}
			};
			_validationTask = Task.FromResult(true);
		}

		protected override void OnInitialize()
		{
			_popup = _uiFactory.Create<ITeamManagementPopup>(_teamsPathResolver.GetTeamManagementPopupPath());
			
			// The config must be loaded before any page controller is created, because every
			// TeamPageModel carries it.
			_config = _resourceConfigLoader.GetConfig<TeamManagementConfig>(_teamsPathResolver.GetTeamManagementConfigPath());
			// A default logo is replaced by the first id of the first category, so the config
			// needs at least one category with at least one logo, since First throws on an empty
			// sequence.
			_teamModel.LogoId = _teamModel.IsDefaultLogo
				? _config.LogoCategories.First().LogoIds.First()
				: _teamModel.LogoId;
		}

		protected override async void OnStart()
		{
			_popup.OnNextPageClicked += OnNextButtonClicked;
			_popup.OnPreviousPageClicked += OnPreviousPageClicked;
			_popup.OnPageButtonClicked += OnPageButtonClicked;
			_popup.OnCreateTeamButtonClicked += OnCreateTeamButtonClicked;
			_popup.OnSaveTeamButtonClicked += OnSaveTeamButtonClicked;
			
			// Event handlers are attached before Setup so that no click from the freshly set up
			// popup is missed.
			_popup.Setup(_teamModel.IsNewTeam, _costModel);

			_currentPage = TeamManagementPage.Profile;
			// The first page is built into the popup's current page canvas before the popup is
			// shown, so the popup opens with content.
			var pageControllerResult = await CreatePageControllerAsync(_currentPage, _popup.CurrentPage);
			if (pageControllerResult.IsCancelled)
			{
				Cancel();
				return;
			}
			
			_currentPageController = pageControllerResult.Result;
			AddController(_currentPageController);
			
			UpdateButtons(_currentPage);

			TeamNavigationModel navigationResult;
			// The popup wait ends when this controller stops or when the navigation close-popup
			// token fires. Either cancellation cancels this controller instead of completing it.
			using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken,
				       _navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token))
			{
				var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, linkedTokenSource.Token, new TeamsShowingBehavior());
				if (result.IsCancelled)
				{
					Cancel();
					return;
				}

				navigationResult = result.Result;
			}
			
			// The result is whatever model the popup was closed with, e.g. CreateMain(true, true)
			// after a create or Close after a save.
			Complete(navigationResult);
		}

		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case TeamPageValidationChangedEvent validationEvent:
					// Validity is reported by the page currently shown and is stored under
					// _currentPage, and the buttons are refreshed at once.
					_pageCompletionMap[_currentPage] = validationEvent.IsValid;
					UpdateButtons(_currentPage);
					return true;
				case TeamPageInputStartedEvent inputStartedEvent:
					HandleInputStartedEvent(inputStartedEvent);
					return true;
			}

			return base.HandleEvent(e);
		}

		protected override void OnStop()
		{
			_popup.OnNextPageClicked -= OnNextButtonClicked;
			_popup.OnPreviousPageClicked -= OnPreviousPageClicked;
			_popup.OnPageButtonClicked -= OnPageButtonClicked;
			_popup.OnCreateTeamButtonClicked -= OnCreateTeamButtonClicked;
			_popup.OnSaveTeamButtonClicked -= OnSaveTeamButtonClicked;
		}

		private async void HandleInputStartedEvent(TeamPageInputStartedEvent inputStartedEvent)
		{
			// A newer input replaces the older task, so the next navigation waits on the input
			// that was focused last.
			_validationTask = inputStartedEvent.ValidationTask;
			
			if (inputStartedEvent.InputType == TeamInputType.Description)
			{
				// While a description input is pending, the popup's Enter key stays blocked until
				// the input yields its result.
				using (_popup.BlockEnterKey())
				{
					await inputStartedEvent.WaitForResultAsync();
				}
			}
			else
			{
				await inputStartedEvent.WaitForResultAsync();
			}
			// The wait can outlive this controller, so nothing touches the popup once the
			// controller is no longer alive.
			if (!IsControllerAlive)
			{
				return;
			}

			_pageCompletionMap[_currentPage] = inputStartedEvent.ValidationTask.Result;
			UpdateButtons(_currentPage);
		}

		protected override void OnDispose()
		{
			_popup.Dispose();
		}

		private void OnNextButtonClicked()
		{
			if (_currentPage == TeamManagementPage.Profile)
			{
				if (_teamModel.IsNewTeam)
				{
					_teamsAnalytics.SendCreateTeamProfilePageNextButtonClicked();
				}
				else
				{
					_teamsAnalytics.SendEditTeamProfileNextClicked();
				}
			}
			else if (_currentPage == TeamManagementPage.Logo)
			{
				if (_teamModel.IsNewTeam)
				{
					_teamsAnalytics.SendCreateTeamLogoPageNextButtonClicked();
				}
				else
				{
					_teamsAnalytics.SendEditTeamLogoNextClicked();
				}
			}
			
			// Relies on the page enum values being consecutive in wizard order, e.g. Profile + 1
			// is Logo.
			ScrollToPage(_currentPage + 1);
		}

		private void OnPreviousPageClicked()
		{
			ScrollToPage(_currentPage - 1);
		}

		private void OnPageButtonClicked(TeamManagementPage page)
		{
			if (page == _currentPage)
			{
				return;
			}

			ScrollToPage(page);
		}

		private async void OnCreateTeamButtonClicked()
		{
			_teamsAnalytics.SendCreateTeamCreateButtonClicked();
			
			// With too few credits, the store opens on the credits tab in a child view context,
			// and the team is not created.
			if (_gameSession.UserInventory.Credits < _costModel.Cost)
			{
				using (var viewContext = ViewContext.CreateChild())
				{
					await _openStoreCommand.ExecuteAsync(this, StoreTab.Credits, StoreOpeningContext.CreateWithoutContext(StoreSourceType.CreateTeamClicked), viewContext);
				}
				
				return;
			}

			// The spinner overlay stays up for the whole request and reward claim, and it is
			// disposed before the popup closes.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				using (var viewContext = ViewContext.CreateChild())
				{
					var result = await _teamCommunicationService.CreateTeamAsync(_teamModel, viewContext, StopToken);
					if (result.IsCancelled)
					{
						// A cancelled create leaves the popup open so the user can retry.
						return;
					}
				
					// Pending credit rewards from purchases are claimed right after a successful
					// create.
					_rewardsManager.ClaimAll(RewardEvent.Purchase, RewardType.Credits, RewardCollectedDispatchingMode.ForType);
				}
			}

			// Closing the popup finishes the popup wait in OnStart, which then completes this
			// controller with this model.
			_popup.DoClose(TeamNavigationModel.CreateMain(true, true));
		}

		private async void OnSaveTeamButtonClicked()
		{
			_teamsAnalytics.SendEditTeamSettingsSaveClicked();

			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				using (var viewContext = ViewContext.CreateChild())
				{
					var result = await _teamCommunicationService.UpdateTeamAsync(_teamModel, viewContext, StopToken);
					if (result.IsCancelled)
					{
						return;
					}
					
					// Closes only on a successful update; a cancelled update returns and leaves
					// the popup open.
					_popup.DoClose(TeamNavigationModel.Close);
				}
			}
		}

		private async void ScrollToPage(TeamManagementPage page)
		{
			// Navigation buttons stay blocked until the whole page switch, including the
			// animation, finishes, so clicks can't start overlapping switches.
			using (_popup.BlockNavigationButtons())
			{
				// Waits for any pending input validation; an invalid result or a dead controller
				// aborts the switch.
				if (!await CheckValidationAsync())
				{
					return;
				}

				var previousPage = _currentPage;
				// The current page is set before the new controller is created, so the buttons
				// already reflect the target page during loading.
				_currentPage = page;

				UpdateButtons(page);

				// The new page is built into the popup's off-screen NextPage canvas, so it is in
				// place before the slide starts.
				var nextPageControllerResult = await CreatePageControllerAsync(page, _popup.NextPage);
				if (nextPageControllerResult.IsCancelled)
				{
					return;
				}

				var nextPage = nextPageControllerResult.Result;
				AddController(nextPage);

				// The slide direction comes from comparing enum values: moving to a higher page
				// slides forward, any other move slides back.
				if (_currentPage > previousPage)
				{
					await _popup.NextPageAsync();
				}
				else
				{
					await _popup.PreviousPageAsync();
				}

				// The old page controller is removed only after the animation, so it stays visible
				// while sliding out.
				RemoveController(_currentPageController, true);
				_currentPageController = nextPage;
			}
		}

		private async Task<bool> CheckValidationAsync()
		{
			if (!await _validationTask)
			{
				return false;
			}

			// The await can outlast the controller, so a stopped controller also reports false.
			return IsControllerAlive;
		}

		private void UpdateButtons(TeamManagementPage page)
		{
			SetupBackButton(page);
			// On Settings, the create button takes the place of the next button.
			if (page == TeamManagementPage.Settings)
			{
				SetupCreateTeamButton(page);
			}
			else
			{
				SetupNextButton(page);
			}
			
			UpdatePageButtons(page);
		}

		private void SetupBackButton(TeamManagementPage page)
		{
			if (page == TeamManagementPage.Profile)
			{
				_popup.HideBackButton();
				return;
			}
			
			_popup.ShowBackButton();
		}

		private void SetupCreateTeamButton(TeamManagementPage page)
		{
			if (_pageCompletionMap[page])
			{
				_popup.ShowSubmitButton();
				return;
			}

			_popup.DisableCreateButton();
		}

		private void SetupNextButton(TeamManagementPage page)
		{
			if (_pageCompletionMap[page])
			{
				_popup.ShowNextButton();
				return;
			}

			_popup.DisableNextButton();
		}

		private void UpdatePageButtons(TeamManagementPage page)
		{
			var currentPageButtons = _popup.PagesButtons;
			// Buttons are indexed by the page's numeric enum value. For value 1, button 0 is set
			// completed, button 1 active and button 2 disabled.
			var currentIndex = (int) page;
			for(var i = 0; i < _pageCompletionMap.Count; i++)
			{
				if (i == currentIndex)
				{
					currentPageButtons[i].SetActive();
				}
				else if (i < currentIndex)
				{
					currentPageButtons[i].SetCompleted();
				}
				else
				{
					currentPageButtons[i].SetDisabled();
				}
			}
		}
		
		private Task<IOperationResult<ControllerBase>> CreatePageControllerAsync(TeamManagementPage page, ContainerNode canvas)
		{
			switch (page)
			{
				case TeamManagementPage.Logo:
					return CreatePageControllerAsync<TeamManagementLogoPageController>(canvas);
				case TeamManagementPage.Profile:
					return CreatePageControllerAsync<TeamManagementProfilePageController>(canvas);
				case TeamManagementPage.Settings:
					return CreatePageControllerAsync<TeamManagementSettingsPageController>(canvas);
				default:
					// Any page value outside the three handled pages throws.
					throw new ArgumentOutOfRangeException($"Cannot create page of type {page}");
			}
		}

		private async Task<IOperationResult<ControllerBase>> CreatePageControllerAsync<TController>(ContainerNode canvas) where TController : ControllerBase
		{
			// Every page receives a new TeamPageModel holding the same team model, so edits made
			// on any page land in the model that create and update send.
			var result = await _createControllerCommand
				.CreateControllerAsync<TController, TeamPageModel>(new TeamPageModel(_teamModel, _popup.Content, _config), null, ViewContext, canvas, null, StopToken)
				.AsInterfaceAsync();
			
			return result;
		}
	}
}
