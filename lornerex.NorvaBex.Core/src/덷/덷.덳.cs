namespace 덷
{
    /// <summary>
    /// The signature status of a card and its files under its obfuscated name: ValidationResult.
    /// </summary>
    class 덳 : ValidationResult
    {
        public 덳(string message) : base(message)
        {
        }

        public 덳(ValidationLevel level, string message) : base(level, message)
        {
        }

        /// <summary>Checked and valid.</summary>
        public static 덳 뎡() => new 덳(ValidationLevel.덷, ValidText);

        /// <summary>Not checked (the default).</summary>
        public static 덳 돇() => new 덳(ValidationLevel.돎, UncheckedText);

        /// <summary>A file that carries no signature: nothing to check.</summary>
        public static 덳 뎜() => new 덳(ValidationLevel.돎, UncheckedText);

        /// <summary>A signature without data: a warning.</summary>
        public static 덳 돖() => new 덳(ValidationLevel.돛, WarningText);

        /// <summary>Keeps the worse of the two.</summary>
        public void 덷(덳 other) => Merge(other);

        /// <summary>Whether the outcome is not a failure (neither invalid nor an error message).</summary>
        public bool 돛() => Level() < ValidationLevel.돇;
    }
}

namespace lornerex.NorvaBex.Tools.Tacho
{
    // Placeholder: the first commit holds no root key data (Data: the European root public key of
    // the first generation; Data_Gen2: the root certificate of the second); with empty data a chain
    // check fails with its message.
    internal static class bbTacho_Resources
    {
        public static byte[] Data = System.Array.Empty<byte>();

        public static byte[] Data_Gen2 = System.Array.Empty<byte>();
    }
}
