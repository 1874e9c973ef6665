/*
 * Preloads the resources for one tab given a tab data holder, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal interface IPreloadQuestsScreenTabResourcesCommand
    {
        Task ExecuteAsync(QuestsScreenTab tab, QuestsScreenTabsDataHolder screenTabsDataHolder, CancellationToken token);
    }
}
