/*
 * Crash log entry that CreateCrashDto fills from the crash details, together with the converted
 * exception, threads and binaries.
 */
using System.Collections.Generic;

namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterCrashLogDto : AppCenterLogDto
    {
        public string userId;

        /// <summary>
        /// When false, the factory sets type to "handledError".
        /// </summary>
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

        /// <summary>
        /// Stays null when the metadata has no thread list.
        /// </summary>
        public IList<AppCenterThreadDto> threads;

        /// <summary>
        /// Set to an empty array rather than null when no binaries are known.
        /// </summary>
        public IList<AppCenterBinaryImageDto> binaries;

        public IDictionary<string, string> registers;
    }
}
