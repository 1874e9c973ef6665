/*
 * Sends an instrumentation event that names the source. It then triggers the predefined
 * ShowEliteBenefits requestable feature inside a temporary child view context, which is disposed
 * once the trigger completes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.Subscriptions.Elite.Commands
{
    public class ShowEliteBenefitsCommand : IShowEliteBenefitsCommand
    {
        private const string ShowEliteBenefitsRequested = "show_elite_benefits_requested_from_source";
        
        private readonly IRequestableFeaturesTriggeringSystem _requestableFeaturesTriggeringSystem;
        private readonly IGameInstrumentationFacade _gameInstrumentation;

        public ShowEliteBenefitsCommand(IRequestableFeaturesTriggeringSystem triggerRequestableFeaturesCommand, IGameInstrumentationFacade gameInstrumentation)
        {
            _requestableFeaturesTriggeringSystem = triggerRequestableFeaturesCommand;
            _gameInstrumentation = gameInstrumentation;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, EliteSubscriptionSource source,
            CancellationToken token)
        {
            // ForInstrumentation throws NotSupportedException for any source other than the two
            // banner sources. For example, BlitzyFortuneHighPrizeCollectIncentive throws here,
            // before any feature is triggered.
            _gameInstrumentation.SendCustomEvent(ShowEliteBenefitsRequested, source.ForInstrumentation());
            
            // The child context is disposed after the awaited trigger finishes, or if it throws.
            using (var tempContext = viewContext.CreateChild())
            {
                await _requestableFeaturesTriggeringSystem.TriggerSingleFeatureAsync(PredefinedRequestableFeaturesParams.ShowEliteBenefits, controller, tempContext, token);
            }
        }
    }
}
