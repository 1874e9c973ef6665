/*
 * Fetches the data a quests screen tab needs and wraps it in a tab data holder. Only the Daily tab
 * calls the communication service. The Reward tab completes at once with the parameterless
 * (cancelled-form) result, and any other tab value throws.
 */
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Common;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal class GetQuestsScreenTabDataCommand : IGetQuestsScreenTabDataCommand
    {
        private readonly IQuestsScreenCommunicationService _communicationService;

        public GetQuestsScreenTabDataCommand(IQuestsScreenCommunicationService communicationService)
        {
            _communicationService = communicationService;
        }

        public Task<OperationResult<QuestsScreenTabsDataHolder>> ExecuteAsync(QuestsScreenTab requestedTab, IViewContext viewContext, CancellationToken token)
        {
            switch (requestedTab)
            {
                case QuestsScreenTab.Daily: return GetDailyTabDataAsync(viewContext, token);
                // Resolves synchronously without a request; callers see it the same way as a
                // cancellation.
                case QuestsScreenTab.Reward: return Task.FromResult(new OperationResult<QuestsScreenTabsDataHolder>());
                // Guards against enum values added later that have no data path here.
                default: throw new ArgumentOutOfRangeException(nameof(requestedTab), requestedTab, null);
            }
        }

        /// <summary>
        /// The view context is accepted but not passed on; only the token reaches the service.
        /// </summary>
        private async Task<OperationResult<QuestsScreenTabsDataHolder>> GetDailyTabDataAsync(IViewContext viewContext, CancellationToken token)
        {
            var dailyData = await _communicationService.GetDailyTabDataAsync(token);
            // A cancelled fetch keeps the cancelled form. Otherwise the daily data is wrapped in a
            // holder created for the daily tab.
            return dailyData.IsCancelled
                ? new OperationResult<QuestsScreenTabsDataHolder>()
                : new OperationResult<QuestsScreenTabsDataHolder>(QuestsScreenTabsDataHolder.CreateForDailyTab(dailyData.Result));
        }
    }
}
