/*
 * Asks the city API whether the given city has updates, through a network strategy that shows a
 * connection-lost popup when there is no internet. It then fires the quest-completion trigger on
 * the featured system for the controller. Update is async void, so callers get no task to await.
 */
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.Communication.City.Model;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using System;
using System.Threading;

namespace BB.Bingo.Room.Modules.Features.Quests
{
    public class TriggerUpdateQuestsCommand : ITriggerUpdateQuestsCommand
    {
        private readonly ICityApi _cityApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        public TriggerUpdateQuestsCommand(ICityApi cityApi, Func<INetworkExecutionStrategyBuilder> executionStrategyFactory, IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _cityApi = cityApi;
            _executionStrategyFactory = executionStrategyFactory;
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public async void Update(ControllerBase controller, int cityId, IViewContext viewContext, CancellationToken token)
        {
            var executionResult = await _executionStrategyFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .Build<global::ApiCommunication.Network.UniformResponse<CheckUpdateCityResponse>>()
                .ExecuteAsync(() => _cityApi.CheckUpdateAsync(cityId), token);

            // Only a cancelled call stops the trigger; the response content is not read here.
            if (executionResult.IsCancelled)
            {
                return;
            }

            // The token is not passed to this call, so a cancellation after the network call does
            // not stop the trigger.
            await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.QuestCompletion, controller);
        }
    }
}
