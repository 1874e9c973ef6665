/*
 * Controller that shows the avatar suggestion popup once and reports an impression when the popup
 * appears. OnStart creates the popup with the stop token and subscribes to Appeared. It then shows
 * the popup without tap-outside closing and maps the outcome to Complete or Cancel. OnStop removes
 * the handler, and OnDispose disposes the popup.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.FirstTimeUserExperience.Views;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using IContainer = Ioc.IContainer;
using Monosyne;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    internal class ChooseAvatarSuggestionPopupController : ControllerWithResultBase
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly Analytics.IEditProfileAnalytics _analytics;

        private IChooseAvatarSuggestionPopup _popup;

        public ChooseAvatarSuggestionPopupController(
            IShowPopupCommand showPopupCommand,
            IEditProfileViewsFactory viewsFactory,
            Analytics.IEditProfileAnalytics analytics)
        {
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _analytics = analytics;
        }

        public override bool HasFastInitialization => true;
        protected override void OnInitialize() { }

        protected override async void OnStart()
        {
            // The StopToken is read once, so creating and showing the popup both stop together
            // when the controller stops.
            var ct = StopToken;

            var popupResult = await _viewsFactory.CreateChooseAvatarSuggestionPopupAsync(ct);

            // If creation is cancelled, _popup stays null. Both OnStop and OnDispose allow for
            // that.
            if (popupResult.IsCancelled)
            {
                Cancel();
                return;
            }

            _popup = popupResult.Result;
            // The handler is attached before showing, so the impression is sent the first time the
            // popup appears.
            _popup.Appeared += OnAppeared;

            var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, ct, ShowingBehaviors.DefaultNoTapOutside);

            // Only a completed show result finishes with Unit.Nothing. Any other outcome is
            // reported as a cancel.
            if (result.IsCompleted)
            {
                Complete(Unit.Nothing);
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// Only the handler is removed here. The popup instance stays alive until OnDispose.
        /// </summary>
        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.Appeared -= OnAppeared;
            }
        }

        protected override void OnDispose()
        {
            // DisposeIfNotNull covers the path where popup creation was cancelled.
            _popup.DisposeIfNotNull();
        }

        private void OnAppeared()
        {
            _analytics.SendIntroPopupImpression();
        }
    }
}
