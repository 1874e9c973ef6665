/*
 * Map tab settings where tab support is always off.
 */
namespace BB.App.Map
{
    internal class DefaultMapTabSettings : IMapTabSettings
    {
        /// <summary>
        /// Never assigned, so this stays at the bool default, false.
        /// </summary>
        public bool TabEnabled { get; }
    }
}
