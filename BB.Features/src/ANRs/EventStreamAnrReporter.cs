/*
 * Turns an AnrModel into one generated ANR event and sends it to the event stream, adding the
 * device info given at construction.
 */
using EventStream;
using JetBrains.Annotations;

namespace BB.Features.ANRs
{
    public class EventStreamAnrReporter
    {
        [NotNull]
        private readonly IEventStream _eventStream;

        [NotNull]
        private readonly string _deviceInfo;

        public EventStreamAnrReporter([NotNull] IEventStream eventStream, [NotNull] string deviceInfo)
        {
            _eventStream = eventStream;
            _deviceInfo = deviceInfo;
        }

        public void ReportAnr(AnrModel anrModel)
        {
            var id = anrModel.GetId();
            var ordinalNumber = anrModel.OrdinalNumber;
            // "G" is the general date and time pattern of the current culture, so the text depends
            // on the device culture.
            var occuredTime = anrModel.OccuredTime.ToString("G");
            // TimeSpans are sent as float seconds, so 2500 ms becomes 2.5.
            var occuredAfterTime = (float) anrModel.OccuredAfterTime.TotalSeconds;
            var stackTrace = anrModel.GetMainThreadStackTrace();
            // This is string.GetHashCode of the main-thread trace; a null trace throws
            // NullReferenceException here, before anything is sent.
            var stackTraceHash = stackTrace.GetHashCode();
            var threadsDump = anrModel.GetThreadsDump();
            var threadsList = anrModel.GetThreadsList();
            var timeWithoutResponse = (float) anrModel.TimeWithoutResponse.TotalSeconds;
            var loopCycleTime = (float) anrModel.LoopCycleTime.TotalSeconds;
            var clientLog = anrModel.ClientLog;
            var deviceInfo = _deviceInfo;

            var eventStreamEvent = GeneratedEvents.ANR(clientLog, deviceInfo, id, ordinalNumber, occuredTime, occuredAfterTime, stackTrace, stackTraceHash, threadsDump, threadsList, timeWithoutResponse, loopCycleTime);
            // The send is not awaited, so ReportAnr returns without waiting for delivery or
            // failure.
            _eventStream.SendAsync(eventStreamEvent);
        }
    }
}
