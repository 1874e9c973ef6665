/*
 * Controller for the gender editing popup, which returns the confirmed gender as its result.
 * OnStart creates the popup view behind an invisible overlay. It then subscribes to the view's
 * events, seeds the view with the initial gender and shows it. The view reports each selection
 * through GenderSelected, and the controller stores it in _chosenGenderType. On confirmation, the
 * controller sends a changed gender to the server and closes the popup with it, or cancels the
 * popup if nothing changed. OnStop unsubscribes from the view and disposes it.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Gender.Views;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.EditProfile.Gender
{
    internal class EditGenderPopupController : ControllerWithResultBase<GenderType>
    {
        internal sealed class Parameters
        {
            public readonly string Source;
            public GenderType InitialGender;

            public Parameters(GenderType initialGender, string source)
            {
                InitialGender = initialGender;
                Source = source;
            }
        }

        private readonly Parameters _parameters;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEditProfileAnalytics _analytics;
        private readonly IOverlayFactory _overlayFactory;

        private IEditGenderPopup _editGenderPopup;
        private GenderType _chosenGenderType;

        public EditGenderPopupController(Parameters parameters, IEditProfileViewsFactory viewsFactory, IUserProfileCommunicationService communicationService, IShowPopupCommand showPopupCommand, IEditProfileAnalytics analytics, IOverlayFactory overlayFactory)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
            _showPopupCommand = showPopupCommand;
            _analytics = analytics;
            _overlayFactory = overlayFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The method is async void, so the controller reports its outcome through Complete or
        /// Cancel rather than through a task.
        /// </summary>
        protected override async void OnStart()
        {
            // The invisible overlay is there during view creation only and is removed before the
            // popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                OperationResult<IEditGenderPopup> popupResult = await _viewsFactory.CreateEditGenderPopupAsync(StopToken);
                if (popupResult.IsCancelled)
                {
                    Cancel();
                    return;
                }

                _editGenderPopup = popupResult.Result;
            }

            // The handlers are subscribed before SetGender. That makes OnGenderSelected run for
            // the initial gender, so _chosenGenderType starts equal to InitialGender.
            _editGenderPopup.Appeared += OnAppeared;
            _editGenderPopup.ConfirmationButtonClicked += OnConfirmationButtonClicked;
            _editGenderPopup.GenderSelected += OnGenderSelected;
            _editGenderPopup.SetGender(_parameters.InitialGender);
            OperationResult<GenderType> showResult = await _showPopupCommand.ShowPopupAsync(_editGenderPopup, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);
            // The popup's result is passed on as the controller's result. Any other outcome of
            // showing the popup becomes Cancel.
            if (showResult.IsCompleted)
            {
                Complete(showResult.Result);
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
            // The view is null if creation was cancelled, so there is nothing to unsubscribe or
            // dispose.
            if (_editGenderPopup != null)
            {
                _editGenderPopup.Appeared -= OnAppeared;
                _editGenderPopup.ConfirmationButtonClicked -= OnConfirmationButtonClicked;
                _editGenderPopup.GenderSelected -= OnGenderSelected;
                _editGenderPopup.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnAppeared()
        {
            _analytics.SendEditGenderPopupImpression();
        }

        private async void OnConfirmationButtonClicked()
        {
            // Confirming without a change skips the server call and cancels the popup. It then
            // gives no gender result.
            if (_chosenGenderType == _parameters.InitialGender)
            {
                _editGenderPopup.Cancel();
                return;
            }

            // Popup events are blocked and a spinner is shown while the request runs, so repeated
            // clicks cannot send overlapping requests.
            using (_editGenderPopup.BlockEvents())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                SetProfileDataResult result;
                // The child view context is disposed as soon as the request returns.
                using (IViewContext childContext = ViewContext.CreateChild())
                {
                    result = await _communicationService.SetGenderAsync(_chosenGenderType, _parameters.Source, childContext, StopToken);
                }

                // The popup is closed with the new gender only on success. On failure it is left
                // as it is.
                if (result.IsSuccessful)
                {
                    _editGenderPopup.DoClose(_chosenGenderType);
                }
            }
        }

        private void OnGenderSelected(GenderType genderType)
        {
            _chosenGenderType = genderType;
        }
    }
}
