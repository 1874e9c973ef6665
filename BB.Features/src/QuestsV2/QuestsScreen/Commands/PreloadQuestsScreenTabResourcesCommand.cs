/*
 * Sends tab resource preloading to the command for that tab. Daily delegates with the holder's
 * daily model, Reward has nothing to preload and completes at once, and unknown tabs throw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal class PreloadQuestsScreenTabResourcesCommand : IPreloadQuestsScreenTabResourcesCommand
    {
        private readonly IPreloadDailyTabResourcesCommand _preloadDailyTabResourcesCommand;

        public PreloadQuestsScreenTabResourcesCommand(IPreloadDailyTabResourcesCommand preloadDailyTabResourcesCommand)
        {
            _preloadDailyTabResourcesCommand = preloadDailyTabResourcesCommand;
        }

        public Task ExecuteAsync(QuestsScreenTab tab, QuestsScreenTabsDataHolder screenTabsDataHolder, CancellationToken token)
        {
            switch (tab)
            {
                // Assumes the holder was built for the daily tab. Tab data and preload requests
                // must agree on which tab they are for.
                case QuestsScreenTab.Daily: return _preloadDailyTabResourcesCommand.ExecuteAsync(screenTabsDataHolder.DailyTabModel, token);
                case QuestsScreenTab.Reward: return Task.CompletedTask;
                default:
                    throw new ArgumentOutOfRangeException(nameof(tab), tab, null);
            }
        }
    }
}
