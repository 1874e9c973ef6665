/*
 * Sends a CRASH event to the event stream for fatal crashes, built from the crash id, a
 * type-and-message string and a cleaned stack trace. Session starts and non-fatal crashes produce
 * nothing. Both methods return an already completed task.
 */
using BB.Crashes.Communication;
using BB.Crashes.Metadata;
using EventStream;
using System.Threading.Tasks;
using BB.Utils;

namespace BB.App.Crashes.EventStream
{
	internal sealed class EventStreamCrashReporter : ICrashReporter
	{
		private readonly IEventStream _eventStream;

		public EventStreamCrashReporter(IEventStream eventStream) => _eventStream = eventStream;

		public Task ReportSessionStartedAsync(CrashDeviceMetadata device, string sessionId) => Task.CompletedTask;

		public Task ReportCrashAsync(CrashMetadata crash, byte[] crashLog)
		{
			if (crash.Fatal)
			{
				string exceptionType = GetMessage(crash);
				string stackTrace = GetStacktrace(crash.Exception);
				var ev = GeneratedEvents.CRASH(crash.Id, exceptionType, stackTrace);

				// The send is started without awaiting it, so the returned task says nothing about
				// delivery.
				_eventStream.SendAsync(ev);
			}
			return Task.CompletedTask;
		}

		private static string GetMessage(CrashMetadata crash)
		{
			string type;
			string message;
			var exception = crash.Exception;
			if (exception != null)
			{
				type = exception.Type;
				message = exception.Message;
			}
			else
			{
				type = crash.Details.ExceptionType;
				message = crash.Details.ExceptionReason;
			}

			// With a type, the result is "Type: message"; with an empty type, only the message is
			// returned, which may itself be null.
			if (!string.IsNullOrEmpty(type))
			{
				return type + ": " + message;
			}

			return message;
		}

		private static string GetStacktrace(CrashExceptionMetadata exception)
		{
			// Returns null when there is no exception metadata or its stack trace is empty.
			if (exception == null || string.IsNullOrEmpty(exception.StackTrace))
			{
				return null;
			}

			return ExceptionUtils.CleanExceptionStackTrace(exception.StackTrace);
		}
	}
}
