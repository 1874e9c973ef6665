/*
 * Preloads the daily tab resources for a given daily tab model, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands
{
    internal interface IPreloadDailyTabResourcesCommand
    {
        Task ExecuteAsync(DailyTabModel dailyTabModel, CancellationToken token);
    }
}
