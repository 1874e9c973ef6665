namespace BB.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// The string itself, or an empty string for null.
        /// </summary>
        public static string OrEmpty(this string value)
        {
            return value ?? string.Empty;
        }
    }
}
