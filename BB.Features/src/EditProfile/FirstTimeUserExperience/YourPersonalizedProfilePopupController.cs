/*
 * Controller that shows the personalized profile popup for a given name and avatar and completes
 * with the popup's bool result. OnStart creates the popup with the parameters while a spinner
 * overlay is visible. It then subscribes the three analytics handlers and shows the popup without
 * tap-outside closing. OnStop removes the handlers and disposes the popup. OnDispose does nothing.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.FirstTimeUserExperience.Views;
using BB.Features.User.Avatar.Models;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using IContainer = Ioc.IContainer;
using Monosyne;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    internal class YourPersonalizedProfilePopupController : ControllerWithResultBase<bool>
    {
        /// <summary>
        /// Immutable input of the controller: the name to show and the avatar model to render.
        /// </summary>
        public class Parameters
        {
            public readonly string Name;
            public readonly UserAvatarModel Avatar;

            public Parameters(
                string name,
                UserAvatarModel avatar)
            {
                Name = name;
                Avatar = avatar;
            }
        }

        private readonly Parameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly Analytics.IEditProfileAnalytics _analytics;

        private IPersonalizeProfilePopup _popup;

        public YourPersonalizedProfilePopupController(
            Parameters parameters,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            IEditProfileViewsFactory viewsFactory,
            Analytics.IEditProfileAnalytics analytics)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _viewsFactory = viewsFactory;
            _analytics = analytics;
        }

        public override bool HasFastInitialization => true;
        protected override void OnInitialize() { }

        protected override async void OnStart()
        {
            var ct = StopToken;

            // The spinner covers only popup creation. It is disposed when the using block ends,
            // including on the cancelled return.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // Avatar comes before name here, the reverse of the order used by Parameters.
                var popupResult = await _viewsFactory.CreatePersonalizeProfilePopupAsync(
                    _parameters.Avatar, _parameters.Name, ct);  

                if (popupResult.IsCancelled)
                {
                    Cancel();
                    return;
                }

                _popup = popupResult.Result;
            }

            // The handlers are attached after the overlay closes but before showing, so the
            // impression is not missed.
            _popup.Appeared += OnAppeared;
            _popup.ShowMeClicked += OnShowMeClicked;
            _popup.LaterClicked += OnLaterClicked;

            var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, ct, ShowingBehaviors.DefaultNoTapOutside);

            // A result that is not cancelled passes through the popup's choice: true from the ok
            // button, false from the close button.
            if (result.IsCancelled)
            {
                Cancel();
            }
            else
            {
                Complete(result.Result);
            }
        }

        /// <summary>
        /// The popup is disposed here, at stop, rather than in OnDispose. If creation was
        /// cancelled, _popup is null and nothing runs.
        /// </summary>
        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.Appeared -= OnAppeared;
                _popup.ShowMeClicked -= OnShowMeClicked;
                _popup.LaterClicked -= OnLaterClicked;
                _popup.Dispose();
            }
        }

        protected override void OnDispose() { }
        
        /// <summary>
        /// Each handler only forwards its event to the matching analytics call.
        /// </summary>
        private void OnLaterClicked()
        {
            _analytics.SendYourPersonalizedProfileLaterButtonClicked();
        }

        private void OnShowMeClicked()
        {
            _analytics.SendYourPersonalizedProfileShowMeButtonClicked();
        }

        private void OnAppeared()
        {
            _analytics.SendYourPersonalizedProfilePopupImpression();
        }
    }
}
