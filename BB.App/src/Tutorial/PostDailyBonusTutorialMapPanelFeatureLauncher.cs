/*
 * Map panel launcher that tells the map tutorial workflow when the daily bonus has been closed.
 */
using BB.Controllers;
using BB.Features.DailyBonus.Events;
using BB.Features.Infra;
using System.Threading.Tasks;

namespace BB.App.Tutorial
{
    internal class PostDailyBonusTutorialMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly Common.IMapTutorialWorkflowManager _mapTutorialWorkflowManager;

        public PostDailyBonusTutorialMapPanelFeatureLauncher(Common.IMapTutorialWorkflowManager mapTutorialWorkflowManager)
        {
            _mapTutorialWorkflowManager = mapTutorialWorkflowManager;
        }

        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        {
            // The options are always the default, whatever the event.
            options = MapPanelFeatureLaunchOptions.Default;
            // Only a DailyBonusClosedEvent meets the conditions; every other event is rejected.
            return e is DailyBonusClosedEvent;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The report is made synchronously and an already completed task is returned, so
            // awaiting it never waits.
            _mapTutorialWorkflowManager.ReportDailyBonusClosed();
            return Task.CompletedTask;
        }
    }
}
