/*
 * After the map loads, adds an AnrLogsReportingController under the given controller, but only
 * when ANR reporting is enabled and client logs are to be reported separately.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.ANRs.Settings;
using BB.Features.Map;
using JetBrains.Annotations;

namespace BB.Features.ANRs
{
    internal class AnrReportingLogsSender : IPostMapLoadCommand
    {
        [NotNull]
        private readonly IAnrReportingSettings _anrReportingSettings;

        [NotNull]
        private readonly ICreateControllerCommand _createControllerCommand;

        public AnrReportingLogsSender([NotNull] IAnrReportingSettings anrReportingSettings, [NotNull] ICreateControllerCommand createControllerCommand)
        {
            _anrReportingSettings = anrReportingSettings;
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller)
        {
            // Both flags must be true; otherwise nothing is created and the command finishes at
            // once.
            if (_anrReportingSettings.IsEnabled && _anrReportingSettings.ShouldReportClientLogsSeparately)
            {
                _createControllerCommand.CreateAndAddController<AnrLogsReportingController>(controller);
            }
            
            // No async work is done, so a completed task is returned.
            return Task.CompletedTask;
        }
    }
}
