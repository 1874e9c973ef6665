/*
 * Turns a reportable error into an ERROR event and hands it to the event stream. When the error
 * carries a domain context, the event also gets fields copied from that context. Nothing is cached
 * here, so replaying from the cache has nothing to do and completes at once.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using EventStream;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace BB.App.EventStreaming
{
    public class EventStreamErrorReporter : IErrorReporter
    {
        private readonly IEventStream _eventStream;

        public EventStreamErrorReporter(IEventStream eventStream)
        {
            _eventStream = eventStream;
        }

        public Task ReportAsync(ReportableError error)
        {
            // The error's own domain message wins. A null or empty one falls back to the context's
            // message, which is null when there is no context.
            var domainMsg = string.IsNullOrEmpty(error.DomainMessage) ? error.ErrorContext?.DomainMessage : error.DomainMessage;
            var exceptionDetails = error.Exception != null ? ExceptionUtils.GetExceptionDetails(error.Exception) : null;
            var eventData = GeneratedEvents.ERROR(error.ErrorCode, error.Message, null, exceptionDetails, error.DeviceLogInfo, domainMsg);
            if (error.ErrorContext != null)
            {
                // Each public field of the context's runtime type becomes a "domain_"-prefixed
                // entry, so a field named Level gives domain_Level. DomainCode is added as
                // domain_code, and the context's raw fields are added after these.
                eventData = eventData.With(error.ErrorContext.GetType().GetRuntimeFields()
                                               .Where(f => f.IsPublic)
                                               .Select(f => new KeyValuePair<string, object>("domain_" + f.Name, f.GetValue(error.ErrorContext)))
                                               .Append(new KeyValuePair<string, object>("domain_code", error.ErrorContext.DomainCode)));
                eventData = eventData.With(error.ErrorContext.GetRawFields());
            }
            // The send's result is not awaited, so the returned completed task does not wait for
            // delivery.
            _eventStream.SendAsync(eventData);
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public Task ReportFromCacheAsync()
        {
            return Task.CompletedTask;
        }
    }
}
