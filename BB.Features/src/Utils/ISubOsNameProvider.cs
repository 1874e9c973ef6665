/*
 * Exposes one read-only SubOsName string for callers to read.
 */
namespace BB.Features.Utils
{
    public interface ISubOsNameProvider
    {
        string SubOsName { get; }
    }
}
