/*
 * Runs the avatar-picking popup as a controller whose result is the avatar the user saved. OnStart
 * builds the view under an invisible overlay. It then fills the view with a data model made from
 * the view's grid size, the current avatar in Parameters and the view's supported avatars, and
 * awaits the popup. A completed popup completes the controller, and anything else cancels it.
 * While the popup is open, pressing set sends the avatar to the profile service and closes the
 * popup only on success, while the social-connect cell closes the session to ask for a social
 * login. OnStop detaches the three view handlers and disposes the view.
 */
using System;
using BB.Controllers;
using BB.Commands;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Avatar.Models;
using BB.Features.EditProfile.Avatar.Views;
using BB.Features.Session;
using BB.Features.Utils;
using BB.Features.User.Avatar.Models;
using BB.Features.Communication.Authentication;
using BB.UI.ShowingBehavior;
using BB.Features.User.Communication;
using  BB.Features.User.Models;
using Core;

namespace BB.Features.EditProfile.Avatar
{
    internal class EditAvatarPopupController : ControllerWithResultBase<UserAvatarModel>
    {
        private readonly Parameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IUserProfileCommunicationService _communicationService;

        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly ISelectAvatarDataModelFactory _selectAvatarDataModelFactory;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly IEditProfileAnalytics _analytics;
        private readonly IOverlayFactory _overlayFactory;

        /// <summary>
        /// Null until view creation finishes, and stays null if creation was cancelled; OnStop
        /// depends on that.
        /// </summary>
        private IEditAvatarPopup _view;

        public EditAvatarPopupController(
            Parameters parameters,
            IShowPopupCommand showPopupCommand,
            IUserProfileCommunicationService communicationService,
            IEditProfileViewsFactory viewsFactory,
            ISelectAvatarDataModelFactory selectAvatarDataModelFactory,
            ISessionEventAggregator sessionEventAggregator,
            IEditProfileAnalytics analytics,
            IOverlayFactory overlayFactory
        )
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _communicationService = communicationService;
            _viewsFactory = viewsFactory;
            _selectAvatarDataModelFactory = selectAvatarDataModelFactory;
            _sessionEventAggregator = sessionEventAggregator;
            _overlayFactory = overlayFactory;
            _analytics = analytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Both awaits take StopToken, so stopping the controller ends either wait.
        /// </summary>
        protected override async void OnStart()
        {
            // The invisible overlay covers only view creation; leaving this using block removes it
            // before the popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var viewResult = await _viewsFactory.CreateEditAvatarPopupAsync(StopToken);
                
                if (viewResult.IsCancelled)
                {
                    Cancel();
                    return;
                }

                _view = viewResult.Result;
            }

            // Reads _view, so this runs only after creation was not cancelled.
            var viewModel = _selectAvatarDataModelFactory.Create(_view.Columns, _view.Rows, _parameters.Avatar, _view.SupportedAvatars);

            _view.SetDataModel(viewModel);
            _view.Appeared += OnAppeared;
            _view.SetClicked += OnSetClicked;
            _view.SocialConnectClicked += OnSocialConnectClicked;
            // Tapping outside does not close this popup. Both outcomes of the await end the
            // controller below.
            var result = await _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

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
            // There is nothing to detach when creation was cancelled or the controller stopped
            // before the view existed.
            if (_view == null)
            {
                return;
            }
            _view.Appeared -= OnAppeared;
            _view.SocialConnectClicked -= OnSocialConnectClicked;
            _view.SetClicked -= OnSetClicked;
            
            _view.Dispose();
        }

        protected override void OnDispose()
        {
        }

        private void OnAppeared()
        {
            _analytics.SendEditAvatarPopupImpression();
        }

        private void OnSocialConnectClicked()
        {
            // The reason carries this popup as the login source.
            var reason = Reason.SocialLoginRequested("Select Social Avatar", LoginData.Create(LoginSource.EditAvatarPopup));
            _sessionEventAggregator.CloseSession.Raise(reason);
        }

        private async void OnSetClicked(UserAvatarModel avatar)
        {
            // Events stay blocked and a spinner shows for the whole request. The usings end in
            // reverse order, so the spinner goes first and events resume after it.
            using (_view.BlockEvents())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                SetProfileDataResult result;
                // The child context lives only for the request and is disposed as soon as it
                // returns.
                using (var childContext = ViewContext.CreateChild())
                {
                    result = await _communicationService.SetAvatarAsync(avatar, _parameters.Source, childContext, StopToken);
                }

                // On failure the popup stays open with events restored, so the user can try again
                // or close it.
                if (result.IsSuccessful)
                {
                    _view.DoClose(avatar);
                }
            }
        }

        /// <summary>
        /// Avatar is the current avatar, used to preselect a cell; Source is forwarded to
        /// SetAvatarAsync.
        /// </summary>
        public sealed class Parameters
        {
            public readonly UserAvatarModel Avatar;
            public readonly string Source;

            public Parameters(UserAvatarModel avatar, string source)
            {
                Avatar = avatar;
                Source = source;
            }
        }
    }
}
