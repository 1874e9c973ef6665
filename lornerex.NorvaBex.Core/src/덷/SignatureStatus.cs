namespace 덷
{
    /// <summary>
    /// The signature status of a card and its files: a ValidationResult.
    /// </summary>
    class SignatureStatus : ValidationResult
    {
        public SignatureStatus(string message) : base(message)
        {
        }

        public SignatureStatus(ValidationLevel level, string message) : base(level, message)
        {
        }

        /// <summary>Checked and valid.</summary>
        public static SignatureStatus 뎡() => new SignatureStatus(ValidationLevel.덷, ValidText);

        /// <summary>Not checked (the default).</summary>
        public static SignatureStatus 돇() => new SignatureStatus(ValidationLevel.돎, UncheckedText);

        /// <summary>A file that carries no signature: nothing to check.</summary>
        public static SignatureStatus 뎜() => new SignatureStatus(ValidationLevel.돎, UncheckedText);

        /// <summary>A signature without data: a warning.</summary>
        public static SignatureStatus 돖() => new SignatureStatus(ValidationLevel.돛, WarningText);

        /// <summary>Keeps the worse of the two.</summary>
        public void 덷(SignatureStatus other) => Merge(other);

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
