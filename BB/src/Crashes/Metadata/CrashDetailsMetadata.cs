using System;
using System.Collections.Generic;

namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Per-crash process and thread context. Tags in square brackets say whether the receiving side
    /// requires each field.
    /// </summary>
    public sealed class CrashDetailsMetadata
    {
        /// <summary>
        /// [Recommended] A value identifying the user responsible for this crash. Typically an IXTALOR ID or D3 ID.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// [Recommended] Point in time when the client app was launched.
        /// </summary>
        public DateTime AppLaunchTime { get; set; }

        /// <summary>
        /// [Recommended] Point in time when crash happened.
        /// </summary>
        public DateTime? CrashTime { get; set; }

        /// <summary>
        /// [Required] Numeric identifier for the crashed process.
        /// Does not have to be unique, but must be non-zero.
        /// </summary>
        /// <remarks>
        /// This value should match <c>pid</c> in process info of the crash report of the crashed process.
        /// </remarks>
        public int ProcessId { get; set; }

        /// <summary>
        /// [Required] The name of a crashed process.
        /// </summary>
        public string ProcessName { get; set; }

        /// <summary>
        /// [Required] Numeric identifier for the parent process.
        /// Does not have to be unique, but must be non-zero.
        /// </summary>
        /// <remarks>
        /// This value should match <c>ppid</c> in process info of the crash report of the crashed process.
        /// </remarks>
        public int ParentProcessId { get; set; }

        /// <summary>
        /// [Required] The name of a parent process.
        /// </summary>
        public string ParentProcessName { get; set; }

        /// <summary>
        /// [Required] Numeric identifier for a thread in the crashed process within which the crash occurred.
        /// </summary>
        /// <remarks>
        /// This value should match <c>triggered: true</c> in thliu stack of crashed process that crashed
        /// or <c>Thread <id> Crashed</c> in the crash report of the crashed process.
        /// </remarks>
        public int? ErrorThreadId { get; set; }

        /// <summary>
        /// [Required] A human-readable reason the error occurred. Normalized when aggregating crashes.
        /// </summary>
        /// <remarks>
        /// This is usually {exception.GetType().Name}: {exception.Message} or similar for handled exceptions.
        /// </remarks>
        public string ExceptionReason { get; set; }

        /// <summary>
        /// [Required] A programming language-provided type of the error that occurred. Normalized when aggregating crashes.
        /// </summary>
        public string ExceptionType { get; set; }

        /// <summary>
        /// [Required for some platforms] OS error code for a crash in iOS and Android.
        /// </summary>
        public string OsExceptionCode { get; set; }

        /// <summary>
        /// [Required for some platforms] OS error type for a crash in iOS and Android.
        /// </summary>
        public string OsExceptionType { get; set; }

        /// <summary>
        /// [Required for some platforms] OS error address for a crash in iOS and Android.
        /// </summary>
        public string OsExceptionAddress { get; set; }

        /// <summary>
        /// [Required] Application binary path on a client device.
        /// </summary>
        public string ApplicationPath { get; set; }

        /// <summary>
        /// [Optional] Numeric identifier for the crashed process's primary architecture.
        /// </summary>
        /// <remarks>
        /// This value should match the primary value of <c>cpu_type</c> in process info of the crash report of the crashed process.
        /// </remarks>
        public ulong? PrimaryArchitectureId { get; set; }

        /// <summary>
        /// [Optional] Numeric identifier for the crashed process's secondary architecture.
        /// </summary>
        /// <remarks>
        /// This value should match the secondary value of <c>cpu_type</c> in process info of the crash report of the crashed process.
        /// </remarks>
        public ulong? ArchitectureVariantId { get; set; }

        /// <summary>
        /// [Optional] Error type for a crash report.
        /// </summary>
        public CrashErrorType CrashErrorType { get; set; }

        /// <summary>
        /// [Required] List of threads in the process in which the crash occurred.
        /// </summary>
        public List<CrashThreadMetadata> Threads { get; set; }

        /// <summary>
        /// [Required] A list of binary images used by this application.
        /// </summary>
        public List<CrashBinaryImageMetadata> Binaries { get; set; }

        /// <summary>
        /// [Optional] The devices registers' names and values in the state in which the crash occurred.
        /// </summary>
        /// <remarks>
        /// Keys in this dictionary should match register names on the device and values should match register values without any prefixes.
        /// </remarks>
        public Dictionary<string, string> Registers { get; set; }
    }
}
