/*
 * Map scroll settings where arrow-key scrolling is always off.
 */
namespace BB.App.Map
{
    internal sealed class DefaultMapScrollSettings : IMapScrollSettings
    {
        /// <summary>
        /// Get-only with no initializer or constructor, so this is always false.
        /// </summary>
        public bool ScrollWithArrowKeysEnabled { get; }
    }
}
