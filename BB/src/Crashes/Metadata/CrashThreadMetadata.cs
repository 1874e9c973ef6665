using System.Collections.Generic;

namespace BB.Crashes.Metadata
{
    /// <summary>
    /// One thread's stack, with an optional exception attached to it.
    /// </summary>
    public sealed class CrashThreadMetadata
    {
        /// <summary>
        /// [Required] Numeric identifier for a crashed thread. Unique per process.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// [Required] List of stack frames in the thread's callstack.
        /// </summary>
        public List<CrashStackFrameMetadata> Frames { get; set; }

        /// <summary>
        /// [Optional] Thread's exception details.
        /// </summary>
        public CrashExceptionMetadata Exception { get; set; }
    }
}
