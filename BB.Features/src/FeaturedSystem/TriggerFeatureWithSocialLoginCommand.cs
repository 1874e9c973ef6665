/*
 * Runs a feature trigger inside a social-login scope. The handler's Create(source) returns a
 * disposable that stays alive for the whole awaited trigger. It is disposed once the trigger
 * finishes or throws. The boolean from the triggering system is returned unchanged.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.FeaturedSystem
{
    internal class TriggerFeatureWithSocialLoginCommand : ITriggerFeatureWithSocialLoginCommand
    {
        private readonly IFeaturedSystemSocialLoginHandler _socialLoginHandler;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        public TriggerFeatureWithSocialLoginCommand(IFeaturedSystemSocialLoginHandler socialLoginHandler,
            IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _socialLoginHandler = socialLoginHandler;
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public async Task<bool> ExecuteAsync(ControllerBase controller, TriggeringParams triggeringParams, LoginSource source)
        {
            // The await sits inside the using block, so disposal waits for the trigger to complete
            // rather than just to start.
            using (_socialLoginHandler.Create(source))
            {
                return await _featuredTriggeringSystem.TriggerAsync(triggeringParams, controller);
            }
        }
    }
}
