namespace BB.Crashes.Metadata
{
    /// <summary>
    /// One loaded binary, so frame addresses can be matched to the module that contains them.
    /// </summary>
    public sealed class CrashBinaryImageMetadata
    {
        /// <summary>
        /// Unique binary identifier. Typically represents build UUID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Start memory address.
        /// </summary>
        public string StartAddress { get; set; }

        /// <summary>
        /// Last memory address.
        /// </summary>
        public string EndAddress { get; set; }

        /// <summary>
        /// Binary name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Binary path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Numeric identifier for the binary's primary architecture.
        /// </summary>
        public ulong? PrimaryArchitectureId { get; set; }

        /// <summary>
        /// Numeric identifier for the binary's variant architecture.
        /// </summary>
        public ulong? ArchitectureVariantId { get; set; }
    }
}
