/*
 * Runs the milestone-processing call as a silent request through a network execution strategy,
 * tied to the controller's stop token.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ProcessMilestone.Communication;

namespace BB.Features.ProcessMilestone
{
    public class ProcessMilestoneCommand : IProcessMilestoneCommand
    {
        private readonly IProcessMilestoneApi _processMilestoneApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;

        public ProcessMilestoneCommand(
            IProcessMilestoneApi processMilestoneApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory
        )
        {
            _processMilestoneApi = processMilestoneApi;
            _executionStrategyFactory = executionStrategyFactory;
        }

        public async Task ExecuteAsync(ControllerBase controller)
        {
            var token = controller.StopToken;
            const int errorCode = 15200;
            // A builder is taken from the factory on every execution.
            var strategyBuilder = _executionStrategyFactory();

            // The API call is passed as a lambda, so the strategy starts the request rather than
            // this method; the response is only awaited, not used here.
            await strategyBuilder
                .ForSilentRequest(errorCode)
                .Build<ProcessMilestoneResponse>()
                .ExecuteAsync(() => _processMilestoneApi.ProcessAsync(), token);
        }
    }
}
