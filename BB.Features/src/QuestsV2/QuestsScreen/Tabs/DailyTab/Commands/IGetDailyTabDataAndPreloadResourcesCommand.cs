/*
 * Gets the daily tab data and preloads its resources in one call within a view context, returning
 * the daily tab model wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands
{
    internal interface IGetDailyTabDataAndPreloadResourcesCommand
    {
        Task<OperationResult<DailyTabModel>> ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
