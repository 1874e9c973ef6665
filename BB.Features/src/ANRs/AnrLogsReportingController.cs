/*
 * Sends client logs silently whenever an ANR from the previous session is reported, then logs the
 * ids of the ANR and of the sent logs. The controller subscribes to the shared aggregator's event
 * when it starts and unsubscribes when it stops, so logs are sent only while it is running. Each
 * event starts the async send without blocking the code that raised it.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Logging;
using Core.Utils;
using JetBrains.Annotations;
using XLog;

namespace BB.Features.ANRs
{
    internal class AnrLogsReportingController : ControllerBase
    {
        [NotNull]
        private static readonly Logger Log = LogManager.Default.GetLogger("AnrReportingLogsSender", LogCategory.Core);

        [NotNull]
        private readonly AnrReportingEventAggregator _eventAggregator;

        [NotNull]
        private readonly ISilentSendLogsCommand _silentSendLogsCommand;
        
        public AnrLogsReportingController([NotNull] AnrReportingEventAggregator eventAggregator, [NotNull] ISilentSendLogsCommand silentSendLogsCommand)
        {
            _eventAggregator = eventAggregator;
            _silentSendLogsCommand = silentSendLogsCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Paired with the Unsubscribe in OnStop on the same method, so a stop and start cycle
            // leaves one subscription.
            _eventAggregator.AnrOccurredInPreviousSession.SubscribeWithReplay(SendLogsForAnr);
        }

        protected override void OnStop()
        {
            _eventAggregator.AnrOccurredInPreviousSession.Unsubscribe(SendLogsForAnr);
        }

        protected override void OnDispose()
        {
        }

        private void SendLogsForAnr([NotNull] AnrModel anrModel)
        {
            // The event handler is synchronous, so the send task is handed to AvoidUnobserved
            // instead of being awaited.
            SendLogsForAnrAsync(anrModel).AvoidUnobserved();
        }
        
        private async Task SendLogsForAnrAsync([NotNull] AnrModel anrModel)
        {
            var result = await _silentSendLogsCommand.ExecuteAsync(StopToken);
            // Only a completed result is logged; any other outcome ends the method without a
            // message.
            if (result.IsCompleted)
            {
				Log.Info($"Logs reported for ANR id={anrModel.GetId()}. Logs id={result.Result}.");
            }
        }
    }
}
