/*
 * Runs the birthday edit popup: it creates the popup view and a child date picker controller,
 * shows the popup, and completes with the result of showing it, or cancels. Creation happens under
 * an invisible overlay, and any cancelled creation step cancels this controller. A click on the
 * popup's set-date button saves the chosen birthday through the communication service and closes
 * the popup only if the save succeeds. OnStop unsubscribes from the popup and disposes it, so it
 * never outlives the controller.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Common.DatePicker;
using BB.Features.Common.DatePicker.Models;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Birthday.Views;
using BB.Features.EditProfile.Models;
using BB.Features.EditProfile.Views;
using BB.Features.User.Communication;
using BB.Features.Utils;
using BB.Utils;
using Core;

namespace BB.Features.EditProfile.Birthday
{
	internal class EditBirthdayPopupController : ControllerWithResultBase<User.Models.UserBirthdayModel>
	{
		private readonly Parameters _parameters;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IEditProfileViewsFactory _viewsFactory;
		private readonly IEditProfilePathResolver _pathResolver;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IUserProfileCommunicationService _communicationService;
		private readonly IEditProfileAnalytics _analytics;
		private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Stays null until view creation succeeds, which is why OnStop checks it before touching
        /// it.
        /// </summary>
        private IEditBirthdayPopup _popup;

        public sealed class Parameters
	    {
		    public readonly User.Models.UserBirthdayModel Birthday;
		    public readonly User.Models.BirthdayConfig BirthdayConfig;
            public readonly EditProfileResourceConfig ResourceConfig;
            public readonly string Source;

            public Parameters(User.Models.UserBirthdayModel birthday, User.Models.BirthdayConfig birthdayConfig, EditProfileResourceConfig resourceConfig, string source)
            {
                Birthday = birthday;
                BirthdayConfig = birthdayConfig;
                ResourceConfig = resourceConfig;
                Source = source;
            }
		}

		public EditBirthdayPopupController(Parameters parameters, 
			IShowPopupCommand showPopupCommand, 
			IEditProfileViewsFactory viewsFactory, 
			ICreateControllerCommand createControllerCommand, 
			IUserProfileCommunicationService communicationService,
			IEditProfileAnalytics analytics,
			IOverlayFactory overlayFactory,
			IEditProfilePathResolver pathResolver)
		{
			_parameters = parameters;
			_showPopupCommand = showPopupCommand;
			_viewsFactory = viewsFactory;
			_createControllerCommand = createControllerCommand;
			_communicationService = communicationService;
			_analytics = analytics;
			_overlayFactory = overlayFactory;
			_pathResolver = pathResolver;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
	    {
		    // The stop token is read once and passed to both creation calls so that stopping the
		    // controller mid-creation reports them as cancelled.
		    var token = StopToken;

			// The invisible overlay covers only view and child-controller creation; disposing it
			// before the popup is shown lets the popup take input.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			{
				var popupCreationOperation = await _viewsFactory.CreateBirthdatePopupAsync(_parameters.ResourceConfig, _parameters.BirthdayConfig, token);
				// If creation was cancelled, nothing has been shown yet, so the controller just
				// cancels and leaves _popup null.
				if (popupCreationOperation.IsCancelled)
				{
					Cancel();
					return;
				}

				_popup = popupCreationOperation.Result;

				// The date picker receives both its view model and the popup itself, so the popup
				// serves as the picker's view host.
				var datePickerParameters = new DatePickerController.Parameters(CreateDatePickerViewModel(), _popup);

				var createDatePickerControllerOperation = await _createControllerCommand.CreateControllerAsync<DatePickerController, DatePickerController.Parameters>(datePickerParameters, cancellationToken: token);
				if (createDatePickerControllerOperation.IsCancelled)
				{
					Cancel();
					return;
				}

				// Registering the date picker as a child ties its lifetime to this controller.
				AddController(createDatePickerControllerOperation.Result);
			}

			// Handlers are attached only after creation succeeded, matching the unsubscription in
			// OnStop.
			_popup.Appeared += OnAppeared;
			_popup.SetDateButtonClicked += OnSetDateButtonClicked;

		    // The result of showing the popup becomes this controller's result; anything other
		    // than completion cancels.
		    var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken);
		    if (result.IsCompleted)
		    {
			    Complete(result.Result);
		    }
		    else
		    {
			    Cancel();
			}
	    }

		protected override void OnStop()
		{
			if (_popup != null)
			{
				_popup.Appeared -= OnAppeared;
				_popup.SetDateButtonClicked -= OnSetDateButtonClicked;
                _popup.Dispose();
			}
		}

		protected override void OnDispose()
		{
		}

		private void OnAppeared()
		{
			_analytics.SendEditBirthdatePopupImpression();
		}

		/// <summary>
		/// The popup's events are blocked while the save runs, so repeated clicks cannot start a
		/// second request; the spinner and child context are released even when the save fails.
		/// </summary>
		private async void OnSetDateButtonClicked(User.Models.UserBirthdayModel model)
		{
			using (_popup.BlockEvents())
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			using (var childContext = ViewContext.CreateChild())
			{
				var result = await _communicationService.SetBirthdayAsync(model, _parameters.Source, childContext, StopToken);
				// On failure the popup stays open with its current date, so the user can retry.
				if (!result.IsSuccessful)
					return;

				// This decrements the count on the config object the caller passed in, so the
				// caller sees one modification fewer after a successful save.
				_parameters.BirthdayConfig.BirthdayModificationCount--;
				// The popup is closed with the model that was just saved.
				_popup.DoClose(model);
			}
		}

		private DatePickerViewModel CreateDatePickerViewModel()
		{
			var birthdayConfig = _parameters.BirthdayConfig;

			// The latest allowed birthday is one day before the date exactly AgeRestriction years
			// back, so a user who reaches that age today is still excluded.
			var lastPosibleBirthday = Time.Now.AddYears(-birthdayConfig.AgeRestriction).AddDays(-1);

			// The date picker's range runs from the config's MinDate year up to the computed
			// latest date and starts on the user's current birthday.
			return new DatePickerViewModel(birthdayConfig.MinDate.Year, lastPosibleBirthday, _parameters.Birthday.ToDateTime(),
				_pathResolver.ResolveEditBirthdateTemplateViewPath(), 
				_pathResolver.ResolveEditBirthdatePaddingViewPath());
		}
    }
}
