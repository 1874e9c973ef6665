using System.Collections.Generic;

namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Describes one exception. Inner exceptions form a recursive tree.
    /// </summary>
    public sealed class CrashExceptionMetadata
    {
        /// <summary>
        /// [Required] A type name of the exception e.g. System.NullReferenceException.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// [Required] A text message associated with the exception.
        /// </summary>
        /// <remarks>
        /// For example, System.NullReferenceException: Value cannot be null
        /// </remarks>
        public string Message { get; set; }

        /// <summary>
        /// [Required] A stack trace of the exception. If not set, extracted from <see cref="CrashMetadata.Minidump"/>.
        /// </summary>
        /// <remarks>
        /// For example,
        /// at UnityEngine.Experimental.Director.DirectorPlayer.set_time(Double value) [0x00066] in DirectorPlayer.cs:241
        /// at UnityEngine.Experimental.Director.DirectorPlayer.Evaluate() [0x00000] in DirectorPlayer.cs:360
        /// at UnityEngine.Experimental.Director.DirectorUpdateHolder.NotifyEvaluate(DirectorUpdateMode mode) [0x0000f] in DirectorUpdateHolder.cs:113
        /// at UnityEngine.Experimental.Director.DirectorUpdateHolder.RunDirectorUpdate(DirectorUpdateMode mode) [0x00001] in DirectorUpdateHolder.cs:141
        /// at (wrapper runtime-invoke) object.runtime_invoke_void__this__ (object,intptr,intptr,intptr) [0x00022] in <dc158f47958f46fd90246e59e5126eef>:0 
        /// </remarks>
        public string StackTrace { get; set; }

        /// <summary>
        /// [Optional] Inner nested exceptions.
        /// </summary>
        public List<CrashExceptionMetadata> InnerExceptions { get; set; }

        /// <summary>
        /// [Optional] List of annotated stack frames.
        /// </summary>
        public List<CrashStackFrameMetadata> Frames { get; set; }
    }
}
