namespace Facebook.Common
{
    /// <summary>
    ///     void replacement for async methods
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// Single shared instance, used as the result when a task returns no value.
        /// </summary>
        public static readonly Unit Nothing = new Unit();
    }
}
