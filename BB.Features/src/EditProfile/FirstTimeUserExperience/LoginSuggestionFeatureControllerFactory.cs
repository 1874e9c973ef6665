/*
 * Builds the controller for a featured popup only when it is a login suggestion case. The profile
 * feature setting must be on, the feature must be a popup, and its trigger must be one of the
 * login triggers listed in _loginEventTriggers. In that case a LoginSuggestionFeatureController is
 * built through the controller factory and bound to the caller's view context. Otherwise the
 * result carries no controller, which tells the caller that this factory does not handle the
 * feature.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using Core;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    internal class LoginSuggestionFeatureControllerFactory : IFeatureControllerFactory
    {
        private readonly IBingoSocialNetworkSettings _settings;
        private readonly IControllerFactory _controllerFactory;
        /// <summary>
        /// Triggers that count as login prompts. A popup feature with any other trigger is refused
        /// by CreateAsync.
        /// </summary>
        private readonly EventTrigger[] _loginEventTriggers =
        {
            EventTrigger.LoginPromptSync, EventTrigger.LoginPromptInviteFriends, EventTrigger.LoginPromptShare,
            EventTrigger.LoginPromptSendGift, EventTrigger.LoginSuggestion
        };

        public LoginSuggestionFeatureControllerFactory(IBingoSocialNetworkSettings settings, IControllerFactory controllerFactory)
        {
            _settings = settings;
            _controllerFactory = controllerFactory;
        }

        public Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext)
        {
            FeatureControllerBase controller = null;
            if (_settings.IsProfileFeatureActive && feature.IsPopup && feature.Trigger.In(_loginEventTriggers))
            {
                // The parameters hold no overlay or scene options any more; their defaults apply.
                FeatureControllerParameters parameters = new FeatureControllerParameters(feature);
                controller = _controllerFactory.CreateEx<LoginSuggestionFeatureController, FeatureControllerParameters>(parameters).WithContext(viewContext).Build();
            }

            // The work is synchronous, so the result is wrapped in a completed task. A result
            // built without a controller stands for "not handled".
            return Task.FromResult(controller == null ? new OperationResult<FeatureControllerBase>() : new OperationResult<FeatureControllerBase>(controller));
        }
    }
}
