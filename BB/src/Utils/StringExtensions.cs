namespace BB.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// The string itself, or an empty string for null.
        /// </summary>
        public static string OrEmpty(this string value) => value ?? string.Empty;
    }
}
