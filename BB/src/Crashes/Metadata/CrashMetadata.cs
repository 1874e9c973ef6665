using System;
using Newtonsoft.Json.Converters;

namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Root of one crash report, and the shape that CrashStorage writes as JSON.
    /// </summary>
    public sealed class CrashMetadata
    {
        /// <summary>
        /// [Required] Symbolicatable unique identifier for the crash, e.g. UUID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// [Required] SessionId for a crash, if supported by native environment, otherwise equals to crash ID.
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// [Required] Details about client & crash context.
        /// </summary>
        public CrashDetailsMetadata Details { get; set; }

        /// <summary>
        /// [Required] Details about device's state and hardware during the crash.
        /// </summary>
        public CrashDeviceMetadata Device { get; set; }

        /// <summary>
        /// [Recommended] Exception details not defined in minidump or for handled exceptions.
        /// </summary>
        public CrashExceptionMetadata Exception { get; set; }

        /// <summary>
        /// [Optional] Extra extendable details in a free form.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// [Required] Indicates whether or not the report is fatal to the application.
        /// </summary>
        public bool Fatal { get; set; }

        /// <summary>
        /// [Optional] Indicates whether or not the app will terminate due to a crash. 
        /// </summary>
        public bool Unhandled { get; set; }

        /// <summary>
        /// [Recommended] Byte array of a minidump file.
        /// </summary>
        public byte[] Minidump { get; set; }
    }
}
