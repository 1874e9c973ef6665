/*
 * Shows a server-chosen feature after an elite boost purchase. It picks the consumable elite boost
 * reward and chooses a trigger based on first purchase. It requests features for that trigger
 * through a silent network strategy while a spinner overlay is shown, and runs a generic feature
 * controller for the first feature the repository knows. Cancellation, no matching reward, an
 * empty feature list or an unknown feature each end the command without showing anything.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication.Features;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.Payments;
using Core;

namespace BB.Features.Subscriptions.Elite
{
    public class ShowFeaturedEliteWelcomePopupCommand : IShowPreliminaryRewardInfoCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeaturesApi _featuresApi;
        private readonly IFeaturedSystemRepository _repository;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IExecutionStrategy<Communication.Features.Model.GetByEventIdResponse> _strategy;

        public ShowFeaturedEliteWelcomePopupCommand(IOverlayFactory overlayFactory,
            IFeaturesApi featuresApi,
            IFeaturedSystemRepository repository,
            ICreateControllerCommand createControllerCommand,
            ErrorHandling.INetworkExecutionStrategyBuilder strategyBuilder)
        {
            _overlayFactory = overlayFactory;
            _featuresApi = featuresApi;
            _repository = repository;
            _createControllerCommand = createControllerCommand;
            // The strategy is built once, for silent requests, and reused for every execution.
            _strategy = strategyBuilder.ForSilentRequest(15800).Build<Communication.Features.Model.GetByEventIdResponse>();
        }

        public bool CanApply(RewardModel[] rewards)
        {
            // Matches any elite boost, while the command below needs the consumable type; without
            // one it returns having done nothing.
            return rewards.Any(EliteSubscriptionUtils.IsEliteBoost);
        }

        public async Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards, IViewContext viewContext = null, CancellationToken token = default)
        {
            RewardModel reward = rewards.FirstOrDefault(r => r.Type == RewardType.BoostEliteConsumable);

            if (reward == null)
            {
                return;
            }

            // Null options or FirstPurchase false both give the regular trigger.
            EventTrigger eventTrigger = reward.Options is {FirstPurchase:true} ? EventTrigger.EliteBoostFirstFeatureTrigger : EventTrigger.EliteBoostTrigger;

            viewContext = viewContext ?? controller.ViewContext;

            using (CancellationTokenSource cancellation = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken, token))
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                OperationResult<Communication.Features.Model.GetByEventIdResponse> result = await _strategy.ExecuteAsync(() => _featuresApi.ByEventIdAsync(eventTrigger), cancellation.Token);

                if (result.IsCancelled)
                {
                    return;
                }

                // Only the first returned feature is used.
                FeatureDto feature = result.Result.features.FirstOrDefault();

                if (feature == null)
                {
                    return;
                }

                // The feature must be in the repository under both its id and its uid; otherwise
                // nothing is shown.
                if (_repository.TryGet(feature.feature_id, feature.feature_uid, out FeatureModel model))
                {
                    // The child view context is disposed once the controller's task completes.
                    using (IViewContext childViewContext = viewContext.CreateChild())
                    {
                        var @params = new FeatureControllerParameters(model, true, true);
                        await _createControllerCommand.CreateAndAddControllerAsync<GenericFeatureController, FeatureControllerParameters, FeatureControllerResult>(
                            controller, @params, childContext: childViewContext);
                    }
                }
            }
        }
    }
}
