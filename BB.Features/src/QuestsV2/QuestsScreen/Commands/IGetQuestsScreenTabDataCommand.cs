/*
 * Fetches data for a requested quests screen tab in a view context. It returns a tab data holder
 * wrapped in an OperationResult and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Models;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal interface IGetQuestsScreenTabDataCommand
    {
        Task<OperationResult<QuestsScreenTabsDataHolder>> ExecuteAsync(QuestsScreenTab requestedTab,
                                                                       IViewContext viewContext,
                                                                       CancellationToken token);
    }
}
