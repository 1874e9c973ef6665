/*
 * Profile page of the team wizard, where the team name and description are edited and validated.
 * On focus, each field hands the parent a TaskCompletionSource through a
 * TeamPageInputStartedEvent. On focus loss, the trimmed text is stored in the shared team model,
 * checked by length and by the moderation service, and the source is completed with the combined
 * validity of both fields.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Events;
using BB.Features.Teams.TeamManagement.Models;
using BB.Features.Teams.TeamManagement.Views;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.TeamManagement.Controllers
{
	internal class TeamManagementProfilePageController : ControllerBase
	{
		private readonly IUiFactory _uiFactory;
		private readonly ITeamManagementPathResolver _teamsPathResolver;
		private readonly TeamModel _teamModel;
		private readonly ContainerNode _popupCanvas;
		private readonly IOverlayFactory _overlayFactory;
		private readonly ITeamsCommunicationService _teamsCommunicationService;
		private readonly TeamManagementConfig _config;

		/// <summary>
		/// The last known validity of each field; focus-loss handling reuses the stored value when
		/// the text is unchanged.
		/// </summary>
		private bool _isNameValid;
		private bool _isDescriptionValid;
		/// <summary>
		/// Created on focus and completed on focus loss, so focus loss relies on a preceding focus
		/// having set them.
		/// </summary>
		private TaskCompletionSource<bool> _nameValidationTask;
		private TaskCompletionSource<bool> _descriptionValidationTask;
		private ITeamManagementProfilePageView _view;

		public TeamManagementProfilePageController(TeamPageModel teamPageModel, IUiFactory uiFactory, ITeamManagementPathResolver teamsPathResolver,
			IOverlayFactory overlayFactory, ITeamsCommunicationService teamsCommunicationService)
		{
			_uiFactory = uiFactory;
			_teamsPathResolver = teamsPathResolver;
			_teamModel = teamPageModel.TeamModel;
			_config = teamPageModel.Config;
			_popupCanvas = teamPageModel.TeamPopupCanvas;
			_overlayFactory = overlayFactory;
			_teamsCommunicationService = teamsCommunicationService;
		}

		protected override void OnInitialize()
		{
			_view = _uiFactory.Create<ITeamManagementProfilePageView>(_teamsPathResolver.GetTeamProfilePagePath());
		}

		protected override void OnStart()
		{
			// The name starts valid only if it already meets the minimum length, while the
			// description starts valid.
			_isNameValid = ValidateNameLength();
			_isDescriptionValid = true;
			_view.Setup(_teamModel, _config, _popupCanvas);

			_view.NameFocused += OnNameFocused;
			_view.DescriptionFocused += OnDescriptionFocused;

			_view.NameFocusLost += OnNameFocusLost;
			_view.DescriptionFocusLost += OnDescriptionFocusLost;
			
			Canvas.AddChild(_view);
		}

		protected override void OnStop()
		{
			_view.NameFocused -= OnNameFocused;
			_view.DescriptionFocused -= OnDescriptionFocused;

			_view.NameFocusLost -= OnNameFocusLost;
			_view.DescriptionFocusLost -= OnDescriptionFocusLost;

			Canvas.RemoveChild(_view);
		}

		protected override void OnDispose()
		{
			_view.Dispose();
		}

		private void OnDescriptionFocused()
		{
			_descriptionValidationTask = new TaskCompletionSource<bool>();
			DispatchBubblingEvent(new TeamPageInputStartedEvent(_descriptionValidationTask, TeamInputType.Description));
		} 
		
		private void OnNameFocused()
		{
			_nameValidationTask = new TaskCompletionSource<bool>();
			DispatchBubblingEvent(new TeamPageInputStartedEvent(_nameValidationTask, TeamInputType.Name));
		}

		private async void OnNameFocusLost()
		{
			// The trimmed text is stored before it is compared, so unchanged text skips both the
			// checks and the service call.
			var previousValue = _teamModel.Name;
			_teamModel.Name = _view.GetTrimmedName();
			var validationResult = false;

			if (_teamModel.Name == previousValue)
			{
				validationResult = _isNameValid;
			}
			else if (!ValidateNameLength())
			{
				// A name shorter than the minimum fails without calling the service, e.g.
				// NameMinLength 3 with "ab".
				_view.ShowNameMinLengthError(_config.NameMinLength);
			}
			else
			{
				var operationResult = await ValidateCleanSpeakAsync(_teamModel.Name);
				// A cancelled moderation call counts as passing.
				if (operationResult.IsCancelled || operationResult.Result)
				{
					validationResult = true;
					_view.HideNameError();
				}
				else
				{
					_view.ShowNameCleanSpeakError();
				}
			}

			_isNameValid = validationResult;
			// The parent gets the validity of both fields, so a valid name still reports false
			// while the description is invalid. TrySetResult does nothing if the source is already
			// completed.
			_nameValidationTask.TrySetResult(_isNameValid && _isDescriptionValid);
		}

		private async void OnDescriptionFocusLost()
		{
			var previousValue = _teamModel.Description;
			_teamModel.Description = _view.GetTrimmedDescription();
			var validationResult = false;

			if (_teamModel.Description == previousValue)
			{
				validationResult = _isDescriptionValid;
			}
			else if (_teamModel.Description.Length == _config.DescriptionMinLength)
			{
				// Text whose length equals DescriptionMinLength is accepted without moderation,
				// e.g. an empty description when the minimum is 0.
				validationResult = true;
				_view.HideDescriptionError();
			}
			else
			{
				var operationResult = await ValidateCleanSpeakAsync(_teamModel.Description);
				if (operationResult.IsCancelled || operationResult.Result)
				{
					validationResult = true;
					_view.HideDescriptionError();
				}
				else
				{
					_view.ShowDescriptionCleanSpeakError();
				}
			}
					
			_isDescriptionValid = validationResult;
			// As with the name, the result combines both fields, so one invalid field keeps the
			// page incomplete.
			_descriptionValidationTask.TrySetResult(_isDescriptionValid && _isNameValid);
		}

		private bool ValidateNameLength()
		{
			return _teamModel.Name.Length >= _config.NameMinLength;
		}

		private async Task<IOperationResult<bool>> ValidateCleanSpeakAsync(string text)
		{
			// A spinner overlay covers the page until the moderation call returns; a true result
			// means the text passed.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				return await _teamsCommunicationService.ModerateAsync(text, StopToken);
			}
		}
	}
}
