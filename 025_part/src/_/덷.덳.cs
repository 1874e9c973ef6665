namespace 덷
{
    /// <summary>
    /// The outcome of a signature check under its obfuscated name (the level 뎙: 덷 valid, 돎 not
    /// checked, 돛 warning, 돇 invalid, 돖 a message). 덷(other) folds another outcome in: the higher
    /// level wins and brings its text.
    /// </summary>
    internal class 덳
    {
        private 뎙 level;
        private string message;

        public 덳(string message) : this(뎙.돖, message) { }

        public 덳(뎙 level, string message)
        {
            this.level = level;
            this.message = message;
        }

        /// <summary>Valid.</summary>
        public static 덳 뎡() => new(뎙.덷, nameof(뎡));

        /// <summary>Not checked: the state before any check, and of files that carry no signature by design.</summary>
        public static 덳 돇() => new(뎙.돎, nameof(돇));

        /// <summary>No signature to check.</summary>
        public static 덳 돖() => new(뎙.돛, nameof(돖));

        /// <summary>No content to check.</summary>
        public static 덳 뎜() => new(뎙.돛, nameof(뎜));

        public 뎙 Level => level;

        /// <summary>Whether the outcome is not a failure (neither invalid nor an error message).</summary>
        public bool 돛() => level < 뎙.돇;

        public void 덷(덳 other)
        {
            if (other != null && level < other.level)
            {
                level = other.level;
                message = other.message;
            }
        }

        public override string ToString() => message;
    }
}
