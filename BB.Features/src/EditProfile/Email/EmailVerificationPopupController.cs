/*
 * Shows the "check your email" popup and reports its outcome. It creates the view, hooks
 * impression and button events for analytics, and awaits the popup. The controller completes with
 * Unit.Nothing when the popup result is completed and cancels otherwise. The button handler closes
 * the popup itself; OnStop only unhooks the handlers, and the view is disposed later in OnDispose.
 */
using System;
using System.Threading;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Email.Views;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.EditProfile.Email
{
	internal class EmailVerificationPopupController: ControllerWithResultBase
	{
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IEditProfileAnalytics _analytics;
		private IEmailVerificationPopup _popup;

		public override Boolean HasFastInitialization => true;

        public EmailVerificationPopupController(IShowPopupCommand showPopupCommand, IEditProfileViewsFactory viewsFactory, IEditProfileAnalytics analytics)
        {
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _analytics = analytics;
        }

        protected override void OnInitialize()
        {
        }

		protected override async void OnStart()
		{
            // The token is captured once, so view creation and showing use the same stop token.
            CancellationToken stopToken = StopToken;
            OperationResult<IEmailVerificationPopup> result = await _viewsFactory.CreateEmailVerificationPopupAsync(stopToken);
            // If creation is cancelled, _popup stays null, which OnStop guards against and
            // OnDispose handles through DisposeIfNotNull.
            if (result.IsCancelled)
            {
                Cancel();
            }
            else
            {
                _popup = result.Result;
                _popup.Appeared += OnAppeared;
                _popup.CheckYourEmailClicked += OnCheckYourEmailClicked;
                OperationResult<Unit> popupResult;
                popupResult = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, stopToken, ShowingBehaviors.DefaultNoTapOutside);
                // Only a completed popup result completes the controller; any other result cancels
                // it.
                if (popupResult.IsCompleted)
                {
                    Complete(Unit.Nothing);
                }
                else
                {
                    Cancel();
                }
            }
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.Appeared -= OnAppeared;
                _popup.CheckYourEmailClicked -= OnCheckYourEmailClicked;
            }
        }

        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
        }

        private void OnCheckYourEmailClicked()
        {
            _analytics.SendCheckYourEmailButtonClicked();
            // The click is logged before closing, because closing resolves the popup result that
            // OnStart is awaiting.
            _popup.DoClose(Unit.Nothing);
        }

        private void OnAppeared()
        {
            _analytics.SendCheckYourEmailPopupImpression();
        }
	}
}
