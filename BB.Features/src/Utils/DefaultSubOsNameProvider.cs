/*
 * Fallback provider that reports no sub-OS name by always returning null.
 */
namespace BB.Features.Utils
{
    internal sealed class DefaultSubOsNameProvider : ISubOsNameProvider
    {
        public string SubOsName => null;
    }
}
