namespace lornerex.NorvaBex.Tools
{
    /// <summary>Keywords and characters of the DBR III server's replies and commands.</summary>
    public static class bbConstants
    {
        /// <summary>The reply of a read that has no value.</summary>
        public const string KEYWORD_NULL = "null";

        /// <summary>Stands for a value a unit does not have.</summary>
        public const string KEYWORD_DASH = "-";

        public const char CHAR_COMMA = ',';
    }
}
