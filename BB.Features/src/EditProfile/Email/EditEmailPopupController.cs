/*
 * Runs the edit-email popup. It compiles the optional validation pattern, creates the view under
 * an invisible overlay and wires the view's events. It then sets up the reward and default-address
 * content from the email model, and awaits the popup's string result to complete or cancel. While
 * the popup is open, text changes and the default-address checkbox keep _address, _default and the
 * submit button in step. Submit validates the chosen address, sends it to the server under a
 * spinner, and on success closes the popup with that address; OnStop unhooks the handlers and
 * disposes the view.
 */
using System;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Email.Views;
using BB.Features.PrivacyPolicy;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using XLog;

namespace BB.Features.EditProfile.Email
{
	internal class EditEmailPopupController: ControllerWithResultBase<String>
	{
        /// <summary>
        /// Inputs fixed at construction: the validation pattern, which may be null or empty, the
        /// user's email state, and the reward shown while the address is unverified.
        /// </summary>
        public sealed class Parameters
        {
            public readonly String EmailRegexPattern;
            public readonly UserEmailModel Email;
            public readonly Int64 VerificationRewardAmount;

            public Parameters(String emailRegexPattern, UserEmailModel email, Int64 verificationRewardAmount)
            {
                EmailRegexPattern = emailRegexPattern;
                Email = email;
                VerificationRewardAmount = verificationRewardAmount;
            }
        }

        private static readonly Logger Log =  XLog.LogManager.Default.GetLogger("EditEmailPopupController");
		private readonly EditEmailPopupController.Parameters _parameters;
		private readonly IEditProfileViewsFactory _viewsFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IUserProfileCommunicationService _communicationService;
        private readonly IEditProfileAnalytics _analytics;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IOpenPrivacyPolicyCommand _openPrivacyPolicyCommand;

		public override bool HasFastInitialization => true;

        /// <summary>
        /// Stays null when no pattern was supplied, and IsValidAddress then accepts every address.
        /// </summary>
        private Regex _emailRegex;
        /// <summary>
        /// Last trimmed address typed outside default mode, so that unchecking the default checkbox
        /// can put it back in the editor.
        /// </summary>
        private String _address;
        /// <summary>
        /// True while the default-address checkbox is checked; submit then sends the model's
        /// Address instead of _address.
        /// </summary>
        private Boolean _default;
        /// <summary>
        /// Set only when an unverified current address exists and differs from the pending one, so
        /// that it can be offered as a default.
        /// </summary>
        private Boolean _withDefaultEmail;
        private IEditEmailPopup _editEmailPopup;

        public EditEmailPopupController(EditEmailPopupController.Parameters parameters, IEditProfileViewsFactory viewsFactory, IShowPopupCommand showPopupCommand, IUserProfileCommunicationService communicationService, IEditProfileAnalytics analytics, IOverlayFactory overlayFactory, IOpenPrivacyPolicyCommand openPrivacyPolicyCommand)
		{
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _communicationService = communicationService;
            _overlayFactory = overlayFactory;
            _openPrivacyPolicyCommand = openPrivacyPolicyCommand;
            _analytics = analytics;
		}

        protected override void OnInitialize()
        {
            String emailRegexPattern = _parameters.EmailRegexPattern;

            if (String.IsNullOrEmpty(emailRegexPattern))
            {
                Log.Info($"Email regex pattern was not sent from server. Client validation is disabled.");
            }
            else
            {
                _emailRegex = new Regex(emailRegexPattern, RegexOptions.IgnoreCase);
            }
        }

        protected override async void OnStart()
        {
            IDisposable coverOverlay;
            // The overlay covers the view only while the popup is being created, and it is
            // disposed before the popup is shown.
            using (coverOverlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                OperationResult<IEditEmailPopup> result = await _viewsFactory.CreateEditEmailPopupAsync(StopToken);
                // On cancellation _editEmailPopup stays null, which is why OnStop checks it before
                // unhooking.
                if (result.IsCancelled)
                {
                    Cancel();
                    return;
                }
                _editEmailPopup = result.Result;
            }

            _editEmailPopup.DefaultEmailClicked += OnDefaultEmailClicked;
            _editEmailPopup.SubmitButtonClicked += OnSubmitButtonClicked;
            _editEmailPopup.PrivacyPolicyButtonClicked += OnPrivacyPolicyButtonClicked;
            _editEmailPopup.EmailTextChanged += OnEmailTextChanged;
            _editEmailPopup.Appeared += OnAppeared;
            UserEmailModel email = _parameters.Email;
            // A verified address gets no reward text. Otherwise the reward is shown, and a current
            // address that differs from the pending one is offered as the default. For example,
            // Address "a@x" with PendingAddress "b@x" is offered, while Address equal to
            // PendingAddress is not.
            if (email.HasVerifiedAddress)
                _editEmailPopup.SetNoVerificationReward();
            else
            {
                _editEmailPopup.SetVerificationRewardAmount(_parameters.VerificationRewardAmount);
                if (email.HasAddress && email.Address != email.PendingAddress)
                {
                    _withDefaultEmail = true;
                    _editEmailPopup.SetDefaultEmailText(email.Address);
                }
            }
            // Running the handler once with empty text starts the submit button disabled, because
            // an empty address makes isEmailChanged false, and sets the verification area to match
            // _withDefaultEmail.
            OnEmailTextChanged(String.Empty);
            // The string result is the address passed to DoClose after a successful update.
            OperationResult<string> popupResult = await _showPopupCommand.ShowPopupAsync(_editEmailPopup, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);
            if (popupResult.IsCancelled)
            {
                Cancel();
            }
            else
            {
                Complete(popupResult.Result);
            }
        }

        protected override void OnStop()
        {
            if (_editEmailPopup != null)
            {
                _editEmailPopup.DefaultEmailClicked -= OnDefaultEmailClicked;
                _editEmailPopup.PrivacyPolicyButtonClicked -= OnPrivacyPolicyButtonClicked;
                _editEmailPopup.EmailTextChanged -= OnEmailTextChanged;
                _editEmailPopup.SubmitButtonClicked -= OnSubmitButtonClicked;
                _editEmailPopup.Appeared -= OnAppeared;
                _editEmailPopup.Dispose();
            }
        }

		protected override void OnDispose()
		{
		}

        private void OnDefaultEmailClicked(Boolean selected)
        {
            _default = selected;
            // Checking the box shows the model's Address in the editor, and unchecking restores
            // the last typed address. _default is set first, so if the text change raises
            // EmailTextChanged, _address is not overwritten with the default.
            _editEmailPopup.SetEmailAddress(selected ? _parameters.Email.Address : _address);
        }

        private void OnEmailTextChanged(String text)
        {
            String address = text.Trim();
            UserEmailModel email = _parameters.Email;
            // Submit is enabled only for a non-empty address that differs from the verified one,
            // and outside default mode it must also differ from the pending one. Example: with
            // verified "a@x" and pending "b@x", typing "b@x" disables submit and typing "c@x"
            // enables it.
            Boolean isEmailChanged = address.Length > 0 && address != email.VerifiedAddress;
            if (!_default)
            {
                // Typing exactly the offered default address checks the checkbox, which goes
                // through the view's click path into OnDefaultEmailClicked(true); _address keeps
                // its previous value.
                if (address == email.Address && _withDefaultEmail)
                {
                    _editEmailPopup.CheckDefaultEmail();
                }
                else
                {
                    isEmailChanged &= address != email.PendingAddress;
                    _address = address;
                }
            }
            _editEmailPopup.SetSubmitButtonEnabled(isEmailChanged);
            // Resets the verification area to "email" or "none", which also replaces an "error"
            // state set earlier by SetIncorrectEmailEntered.
            _editEmailPopup.SetVerificationContent(_withDefaultEmail);
        } 

        private void OnAppeared() 
        {
            bool isStub = _parameters.Email.IsStub;
            _analytics.SendEditEmailPopupImpression(isStub);
        }

        /// <summary>
        /// The address sent depends on _default. If the regex does not match, the error state is
        /// shown and the server is not called.
        /// </summary>
        private async void OnSubmitButtonClicked()
        {
            _analytics.SendEditEmailSubmitButtonClicked();
            string email = _default ? _parameters.Email.Address : _address;
            if (!IsValidAddress(email))
            {
                _editEmailPopup.SetIncorrectEmailEntered();
                return;
            }
            await ProcessEmailSubmitResultAsync(email);
        }

        private void OnPrivacyPolicyButtonClicked()
        {
            _openPrivacyPolicyCommand.Execute();
        }

        private Boolean IsValidAddress(String address)
        {
            // With no pattern every address passes here, and only a false server result marks it
            // incorrect.
            return _emailRegex == null || _emailRegex.IsMatch(address);
        }

        private async Task ProcessEmailSubmitResultAsync(String email) 
        {
            // View events are blocked and a spinner overlay is shown until the update call
            // returns.
            using (_editEmailPopup.BlockEvents())
            {
                IDisposable overlay;
                using (overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    OperationResult<Boolean> result;
                    // The request runs in its own child view context, which is disposed right
                    // after the call.
                    using (IViewContext childContext = ViewContext.CreateChild())
                    {
                        result = await _communicationService.UpdateEmailAsync(email, childContext, StopToken);
                    }

                    // If the result is not completed nothing changes and the popup stays open. A
                    // false result marks the address as incorrect, and a true one closes the popup
                    // with the address.
                    if (result.IsCompleted)
                    {
                        if (result.Result)
                        {
                            _editEmailPopup.DoClose(email);
                        }
                        else
                        {
                            _editEmailPopup.SetIncorrectEmailEntered();
                        }
                    }
                }
            }
        }
	}
}
