/*
 * Shows the leaderboard login view on the friends tab and turns a press of its login button into a
 * social login trigger. OnInitialize creates the view from a path keyed by the chef session id.
 * OnStart adds the view to the canvas and subscribes to it, and OnStop removes it and
 * unsubscribes. The view is disposed only in OnDispose, so a stop followed by a start reuses the
 * same view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using Core.Utils;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderBoardFriendsTabLoginController : ControllerBase
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ChefSession _chefSession;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private IChefLeaderBoardLoginView _loginView;

        public ChefLeaderBoardFriendsTabLoginController(
            IChefResourcesPathResolver pathResolver,
            IUiFactory uiFactory,
            ChefSession chefSession,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand)
        {
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _chefSession = chefSession;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
        }

        protected override void OnInitialize()
        {
            _loginView = _uiFactory.Create<IChefLeaderBoardLoginView>(
                _pathResolver.GetLeaderBoardLoginViewPath(_chefSession.Id));
        }

        protected override void OnStart()
        {
            _loginView.LoginButtonClicked += OnLoginButtonClicked;
            Canvas.AddChild(_loginView);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_loginView);
            _loginView.LoginButtonClicked -= OnLoginButtonClicked;
        }

        protected override void OnDispose()
        {
            _loginView.Dispose();
        }

        private async void OnLoginButtonClicked()
        {
            // The view's events stay blocked for the whole awaited login and are unblocked when
            // the using ends, including when the command throws.
            using (_loginView.BlockEvents())
            {
                // Passes this controller to the command and tags the request with the Facebook
                // sync trigger params and the chef leaderboard login source.
                await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
                    this,
                    PredefinedTriggeringParams.SyncFacebook,
                    LoginSource.ChefLeaderBoard);
            }
        }
    }
}
