/*
 * Handles link actions inside alert spots by running the base link handling within a social-login
 * scope marked with the featured-system login source.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.AlertSpot.CustomActionHandlers
{
    public class AlertSpotLinkActionCustomHandler : LinkActionHandler, IAlertSpotLinkActionCustomHandler
    {
        private readonly IFeaturedSystemSocialLoginHandler _featuredSystemSocialLoginHandler;
        
        public AlertSpotLinkActionCustomHandler(IFeaturesFetcher featuresFetcher, IErrorHandler errorHandler,
            IFeaturedSystemSocialLoginHandler featuredSystemSocialLoginHandler) : 
                base(featuresFetcher, errorHandler)
        {
            _featuredSystemSocialLoginHandler = featuredSystemSocialLoginHandler;
        }

        #region Overrides of LinkActionHandler

        protected override async Task OnHandleActionAsync(LinkAction action, IFeatureContext context)
        {
            // The scope is disposed after the base handling completes or throws, so the login
            // source applies only for the duration of this one link action.
            using (_featuredSystemSocialLoginHandler.Create(LoginSource.FeaturedSystem))
            {
                await base.OnHandleActionAsync(action, context);    
            }
        }

        #endregion
    }
}
