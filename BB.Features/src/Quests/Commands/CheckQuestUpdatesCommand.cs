/*
 * Asks the server for quest updates behind a loading spinner, then opens the quests screen. The
 * request runs through a silent network execution strategy tied to the controller's stop token. A
 * failed or incomplete call is only logged, so the quests screen opens either way with whatever
 * quest data is already held.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Quests;
using BB.Features.ErrorHandling;
using XLog;

namespace BB.Features.Quests.Commands
{
    internal class CheckQuestUpdatesCommand : ICheckQuestUpdatesCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IQuestApi _questApi;
        private readonly IOpenQuestsCommand _openQuestsCommand;
        private readonly IOverlayFactory _overlayFactory;
        
        private static readonly Logger Log = LogManager.Default.GetLogger("CheckQuestUpdatesCommand");

        public CheckQuestUpdatesCommand(Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IQuestApi questApi, IOpenQuestsCommand openQuestsCommand, IOverlayFactory overlayFactory)
        {
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _questApi = questApi;
            _openQuestsCommand = openQuestsCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            { 
                // The overlay is disposed when this using block ends, so the spinner closes before
                // the open-quests command starts.
                using (_overlayFactory.Show(viewContext,  OverlaySettings.SpinnerOverlayWithText("Loading..."))) {
                    // The factory creates a new strategy builder for each run.
                    var result = await _executionStrategyBuilderFactory().ForSilentRequest(16603).Build<Communication.Quests.Model.QuestUpdatesResponse>()
                            .ExecuteAsync(() => _questApi.CheckUpdatesAsync(), controller.StopToken);
                    
                    if (!result.IsCompleted)
                        Log.Warn("Failed to check for quest updates!");
                }
            }

            await _openQuestsCommand.ExecuteAsync(controller, viewContext);
        }
    }
}
