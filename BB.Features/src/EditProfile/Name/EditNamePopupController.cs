/*
 * Runs a popup that lets the user change their display name and ends with either the saved name or
 * a cancel. OnStart creates the popup behind an invisible overlay. It then wires the popup's
 * events and the confirmation tooltip's condition and validator, fills in the starting name, and
 * awaits the shown popup, mapping its outcome to Complete or Cancel. ValidateNameAsync and the
 * confirm handler each send the trimmed name to the communication service while events are blocked
 * and a spinner covers the view, and they turn server errors into popup messages. OnStop detaches
 * the handlers and disposes the popup.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Name.Views;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Core;
using Core.Network;
using BB.Features.User.Models;
using BB.Features.User.Communication;

namespace BB.Features.EditProfile.Name
{
    internal class EditNamePopupController : ControllerWithResultBase<string>
    {
        /// <summary>
        /// Inputs fixed at construction. InitialName is compared with the edited name, and
        /// NameRestrictions supplies both the input length cap and the minimum shown in the length
        /// error.
        /// </summary>
        public sealed class Parameters
        {
            public readonly string InitialName;
            public readonly NameRestrictionsConfig NameRestrictions;
            public readonly int EditsLeftCount;
            public readonly bool IsDefaultUserName;
            public readonly string Source;

            public Parameters(string initialName, NameRestrictionsConfig nameRestrictions, int editsLeftCount, bool isDefaultUserName, string source)
            {
                InitialName = initialName;
                NameRestrictions = nameRestrictions;
                EditsLeftCount = editsLeftCount;
                IsDefaultUserName = isDefaultUserName;
                Source = source;
            }
        }

        private readonly Parameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly IEditProfileAnalytics _analytics;
        private readonly IOverlayFactory _overlayFactory;

        /// <summary>
        /// Stays null until creation in OnStart succeeds, which is why OnStop checks it.
        /// </summary>
        private IEditNamePopup _editNamePopup;

        public override bool HasFastInitialization => true;

        public EditNamePopupController(
            Parameters parameters,
            IShowPopupCommand showPopupCommand,
            IEditProfileViewsFactory viewsFactory,
            IUserProfileCommunicationService communicationService,
            IEditProfileAnalytics analytics,
            IOverlayFactory overlayFactory)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
            _analytics = analytics;
            _overlayFactory = overlayFactory;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The invisible overlay lasts only while the popup is created; leaving the using
            // block, including on the cancelled path, removes it.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var editNamePopupResult = await _viewsFactory
                    .CreateEditNamePopupAsync(
                        _parameters.EditsLeftCount,
                        _parameters.NameRestrictions.MaxLength,
                        StopToken);

                // A cancelled creation ends the controller at once, with no popup to wire or
                // dispose.
                if (editNamePopupResult.IsCancelled)
                {
                    Cancel();
                    return;
                }

                _editNamePopup = editNamePopupResult.Result;
            }

            _editNamePopup.Appeared += OnAppeared;
            _editNamePopup.SetButtonClicked += OnSetClicked;

            _editNamePopup.ConfirmationTooltipComponent.ClickConfirmed += OnConfirmButtonClicked;
            // Gives the tooltip a condition that is true when the current, untrimmed text still
            // equals the initial name.
            _editNamePopup.ConfirmationTooltipComponent.AddPredicate(() =>
                _parameters.InitialName == _editNamePopup.GetName());
            _editNamePopup.ConfirmationTooltipComponent.AddValidator(ValidateNameAsync);

            // Runs after the handlers are attached and before showing, so the popup opens with the
            // starting name already in place.
            SetNameInPopup();

            var result = await _showPopupCommand
                .ShowPopupAsync(_editNamePopup, ViewContext, StopToken,
                    ShowingBehaviors.DefaultNoTapOutside);

            // A completed popup passes its string result on as the controller's result; any other
            // outcome cancels.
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
            if (_editNamePopup != null)
            {
                _editNamePopup.Appeared -= OnAppeared;
                _editNamePopup.SetButtonClicked -= OnSetClicked;
                _editNamePopup.ConfirmationTooltipComponent.ClickConfirmed -= OnConfirmButtonClicked;

                _editNamePopup.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnAppeared()
        {
            _analytics.SendEditNamePopupImpression();
        }

        private async void OnConfirmButtonClicked()
        {
            // Events stay blocked and the spinner stays up for the whole request; both are
            // released when the method returns on any path.
            using (_editNamePopup.BlockEvents())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                var name = _editNamePopup.GetName().Trim();

                // Trimmed input equal to the initial name closes the popup as cancelled without a
                // server call; for example, initial "Sam" and input " Sam " match here.
                if (name == _parameters.InitialName)
                {
                    _editNamePopup.Cancel();
                    return;
                }

                SetProfileDataResult response;
                // The child context is disposed as soon as the request returns.
                using (var childContext = ViewContext.CreateChild())
                {
                    response = await _communicationService
                        .SetNameAsync(name, _parameters.Source, childContext, StopToken);
                }

                if (response.IsSuccessful == false)
                {
                    // Only a cleanSpeak error under the customName key produces a message; any
                    // other failure returns with the popup still open for another try.
                    if (response.ValidationErrors.TryGetValue("customName", out var errors) && 
                        errors.Contains("cleanSpeak"))
                    {
                        _editNamePopup.ShowCleanSpeakError();
                    }

                    return;
                }

                // Closes with the trimmed name, which is the same value that was sent to the
                // service.
                _editNamePopup.DoClose(name);
            }
        }

        private void SetNameInPopup()
        {
            var displayName = _parameters.InitialName;
            // Truncates first and trims second: with MaxLength 5, "Alex Smith" becomes "Alex " and
            // then "Alex".
            if (displayName.Length > _parameters.NameRestrictions.MaxLength)
            {
                displayName = displayName.Substring(0, _parameters.NameRestrictions.MaxLength);
            }

            displayName = displayName.Trim();

            // A default name is shown as a watermark rather than as editable text, and the set
            // button starts disabled.
            if (_parameters.IsDefaultUserName)
            {
                _editNamePopup.SetNameAsWatermark(displayName);
                _editNamePopup.DisableSetButton();
            }
            else
            {
                _editNamePopup.SetName(displayName);
            }
        }

        /// <summary>
        /// Removes any error message left over from an earlier attempt each time the set button is
        /// clicked.
        /// </summary>
        private void OnSetClicked()
        {
            _editNamePopup.CleanErrorContent();
        }

        /// <summary>
        /// Returns true only when the service accepts the trimmed name; OnStart registers it as the
        /// confirmation tooltip's validator.
        /// </summary>
        public async Task<bool> ValidateNameAsync()
        {
            using (_editNamePopup.BlockEvents())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                ValidateNameDataResult response;
                using (var childContext = ViewContext.CreateChild())
                {
                    var name = _editNamePopup.GetName().Trim();
                    response = await _communicationService
                        .ValidateNameAsync(name, _parameters.Source, childContext, StopToken);
                }


                if (response.IsSuccessful == false)
                {
                    var hasValidationErrors = response.ValidationErrors != null;
                    // The length error is checked first, so it wins when both length and
                    // cleanSpeak are reported; a failure with no errors, or with other errors,
                    // shows nothing and still returns false.
                    if (hasValidationErrors && response.ValidationErrors.Contains("length"))
                    {
                        _editNamePopup.ShowMinLengthError(_parameters.NameRestrictions.MinLength);
                    }
                    else if (hasValidationErrors && response.ValidationErrors.Contains("cleanSpeak"))
                    {
                        _editNamePopup.ShowCleanSpeakError();
                    }

                    return false;
                }

                return true;
            }
        }
    }
}
