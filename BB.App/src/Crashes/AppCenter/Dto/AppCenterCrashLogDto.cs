/*
 * Crash log entry: the common log fields plus process, OS exception, architecture and thread
 * details. Null reference and nullable fields are left out of the JSON. The non-nullable ints and
 * fatal are always written, as zero or false when unset.
 */
using System.Collections.Generic;

namespace BB.App.Crashes.AppCenter.Dto
{
	internal sealed class AppCenterCrashLogDto : AppCenterLogDto
	{
		public string userId;
		public bool fatal;
		public string appLaunchTimestamp;
		public int processId;
		public string processName;
		public int parentProcessId;
		public string parentProcessName;
		public string exceptionReason;
		public string exceptionType;
		public int? errorThreadId;
		public string osExceptionCode;
		public string osExceptionType;
		public string osExceptionAddress;
		public string applicationPath;
		public ulong? primaryArchitectureId;
		public ulong? architectureVariantId;
		public AppCenterExceptionDto exception;
		public IList<AppCenterThreadDto> threads;
		public IList<AppCenterBinaryImageDto> binaries;
		public IDictionary<string, string> registers;
	}
}
